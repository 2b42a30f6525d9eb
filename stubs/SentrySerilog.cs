// Stand-in for the Sentry.Serilog package, which no registry serves: a Serilog sink that starts the
// Sentry SDK when a DSN is set and hands it events and, for lower levels, breadcrumbs.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions _options;
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            _options = options;
            _sdk = string.IsNullOrEmpty(options.Dsn) ? null : SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            if (_sdk == null || logEvent.Level < _options.MinimumBreadcrumbLevel)
            {
                return;
            }

            // Sentry's levels follow Serilog's from Debug; breadcrumb levels lie one below them.
            var level = (SentryLevel)Math.Max(0, (int)logEvent.Level - 1);

            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = logEvent.RenderMessage(), Level = level });
            }
            else
            {
                SentrySdk.AddBreadcrumb(logEvent.RenderMessage(), level: (BreadcrumbLevel)((int)level - 1));
            }
        }

        // Sends what is still queued before the logger goes.
        public void Dispose() => _sdk?.Dispose();
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }
}
