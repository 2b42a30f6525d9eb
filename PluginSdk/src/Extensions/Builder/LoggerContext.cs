/*
 * Registers one shared Serilog ILogger in an Autofac container that writes every event both to
 * Sentry and to the front API ILog. The logger is built lazily on first resolve, so the tag
 * callback, terminal info and Sentry settings are all read at that moment.
 */
using System;
using System.Collections.Generic;
using Autofac;
using JetBrains.Annotations;
using Plugin.Sdk.Helpers;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Models;
using Plugin.Sdk.Utilities;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Serilog.Core;

namespace Plugin.Sdk.Extensions.Builder 
{
    public static class LoggerContext
    {
        [UsedImplicitly]
        public static ContainerBuilder AddLogger(
            this ContainerBuilder builder,
            Func<LoggerConfiguration> configuration,
            Func<IComponentContext, Dictionary<string, string>> getTags)
        {
            // SingleInstance means the factory and getTags run once per container, and later
            // changes to constants or tags are not picked up.
            builder
                .Register(context => ConfigurationLogger(context, configuration, getTags.Invoke(context)))
                .As<ILogger>()
                .SingleInstance();

            return builder;
        }

        [NotNull]
        private static Logger ConfigurationLogger(
            IComponentContext context,
            Func<LoggerConfiguration> configuration,
            Dictionary<string, string> tags)
        {
            var log = context.Resolve<ILog>();
            var constantsService = context.Resolve<IGeneralConstantsService>();
            var info = context.Resolve<GeneralTerminalInfo>();

            tags.AddIikoTags(info);	

            // Events first pass the minimum level set by configuration(); a bare
            // LoggerConfiguration defaults to Information, so Debug and Verbose reach neither
            // sink.
            return configuration()
                .WriteTo
                .Sentry(item =>
                {
                    item.Dsn = constantsService.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 150;
                    item.Environment = constantsService.ReleaseType.PrettifyEnvironment();
                    item.Release = constantsService.ReleaseVersion;
                    // Events reaching Sentry become breadcrumbs, keeping the latest 150, and only
                    // Warning and above are sent as Sentry events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Verbose;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    item.AddDefaultTags(tags);
                })
                .WriteTo
                .IikoSink(log)
                .CreateLogger();
        }
    }
}
