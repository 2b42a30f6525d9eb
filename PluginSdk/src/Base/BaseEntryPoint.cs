/*
 * Builds an Autofac container once, in the constructor, and owns it until Dispose. Host services
 * come from PluginContext: the log, the host terminal's id and name, and the constants type. A
 * Serilog logger tagged with the plugin name is added through AddLogger. Every class marked
 * directly with [Precreation] in the SDK's or the plugin's assembly becomes a singleton built with
 * the container. The plugin's own Configure runs last, so its registrations become the defaults
 * for any service registered twice. A startup failure is logged through Error and then rethrown.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Extensions.Builder;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Models;
using Resto.Front.Api;
using Serilog;

namespace Plugin.Sdk.Base
{
    /// <summary>
    /// Builds the plugin's container, with every [Precreation] class of the SDK and of the plugin
    /// and what the plugin registers itself; disposing it disposes them.
    /// </summary>
    public abstract class BaseEntryPoint<TFrontPlugin, TGeneralConstantsService> : IDisposable
        where TFrontPlugin : Interfaces.IFrontPlugin, new()
        where TGeneralConstantsService : IGeneralConstantsService
    {
        private readonly IContainer _container;

        /// <summary>
        /// Info and Error run here before any derived constructor body, so their overrides must not
        /// rely on state set there.
        /// </summary>
        protected BaseEntryPoint()
        {
            var pluginName = typeof(TFrontPlugin).Name;
            Info($"Starting plugin {pluginName}");
            try
            {
                var builder = new ContainerBuilder();
                // PluginContext.Operations and Log must be set before construction, or this throws
                // into the catch below.
                var terminal = PluginContext.Operations.GetHostTerminal();

                builder.RegisterInstance(PluginContext.Log).As<ILog>();
                builder.RegisterType<TGeneralConstantsService>().As<IGeneralConstantsService>().SingleInstance();
                // A copy taken once at start; later changes to the host terminal are not seen.
                builder.RegisterInstance(new GeneralTerminalInfo { Id = terminal.Id, Name = terminal.Name });
                builder.AddLogger(LoggerConfiguration,
                    _ => new Dictionary<string, string> { ["plugin"] = pluginName });
                // IsDefined with inherit false skips subclasses of marked classes; AutoActivate
                // creates each match during Build, so a throwing constructor fails startup.
                builder.RegisterAssemblyTypes(typeof(PrecreationAttribute).Assembly, typeof(TFrontPlugin).Assembly)
                    .Where(type => type.IsDefined(typeof(PrecreationAttribute), false))
                    .AsSelf()
                    .SingleInstance()
                    .AutoActivate();

                // The instance is used only to register services and is not kept.
                new TFrontPlugin().Configure(builder);
                _container = builder.Build();
            }
            catch (Exception e)
            {
                Error($"Plugin {pluginName} failed to start", e);
                // Rethrown, so the caller gets no half-built entry point.
                throw;
            }
        }

        public abstract void Info(string msg);

        public abstract void Warn(string msg);

        public abstract void Error(string msg, Exception ex);

        protected abstract Func<LoggerConfiguration> LoggerConfiguration { get; }

        public void Dispose()
        {
            _container.Dispose();
            // Logged only after the container's components have been disposed.
            Info($"Stopped plugin {typeof(TFrontPlugin).Name}");
        }
    }
}
