/*
 * Connects the generic plugin type to the Resto front API entry point on top of BaseEntryPoint.
 * Info, Warn and Error text goes straight to PluginContext.Log, and the base gets a factory that
 * builds a new, unconfigured Serilog LoggerConfiguration on each call.
 */
using System;
using Plugin.Sdk.Base;
using Plugin.Sdk.Interfaces;
using Resto.Front.Api;
using Serilog;

namespace Plugin.Sdk 
{
    public class EntryPointV7<TFrontPlugin, TGeneralConstantsService>
        : BaseEntryPoint<TFrontPlugin, TGeneralConstantsService>, Resto.Front.Api.IFrontPlugin
        where TFrontPlugin : Interfaces.IFrontPlugin, new()
        where TGeneralConstantsService : IGeneralConstantsService 
    {
        public override void Info(string msg) => PluginContext.Log.Info(msg);

        public override void Warn(string msg) => PluginContext.Log.Warn(msg);

        public override void Error(string msg, Exception ex) => PluginContext.Log.Error(msg, ex);

        protected override Func<LoggerConfiguration> LoggerConfiguration
            => () => new LoggerConfiguration();
    }
}
