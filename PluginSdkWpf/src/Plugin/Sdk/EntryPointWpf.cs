using System;
using Plugin.Sdk.Base;
using Plugin.Sdk.Interfaces;
using Serilog;

namespace Plugin.Sdk
{
    /// <summary>
    /// The shared entry point of the WPF part: the base entry point with a fresh Serilog
    /// configuration for each logger.
    /// </summary>
    public abstract class EntryPointWpf<TFrontPlugin, TGeneralConstantsService>
        : BaseEntryPoint<TFrontPlugin, TGeneralConstantsService>
        where TFrontPlugin : Interfaces.IFrontPlugin, new()
        where TGeneralConstantsService : IGeneralConstantsService
    {
        protected override Func<LoggerConfiguration> LoggerConfiguration
            => () => new LoggerConfiguration();
    }
}
