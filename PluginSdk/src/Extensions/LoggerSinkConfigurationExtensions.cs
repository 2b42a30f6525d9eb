/*
 * Adds a Serilog sink-configuration method that appends an IikoSink forwarding rendered events to
 * the given ILog. A null format provider leaves message rendering to Serilog's default formatting.
 */
using System;
using Plugin.Sdk.LogEventSinks;
using Resto.Front.Api;
using Serilog;
using Serilog.Configuration;

namespace Plugin.Sdk.Extensions 
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            ILog log,
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(new IikoSink(formatProvider, log));
        }
    }
}
