/*
 * A Serilog sink that renders each event's message and forwards it to the front API ILog, choosing
 * the method by level.
 */
using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Sdk.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;
        private readonly ILog _log;

        public IikoSink(IFormatProvider formatProvider, ILog log)
        {
            _formatProvider = formatProvider;
            _log = log;
        }

        public void Emit(LogEvent logEvent)
        {
            var logText = logEvent.RenderMessage(_formatProvider);

            // An Error event with an exception keeps that exception. Information goes to Info, and
            // every other level, including Verbose, Debug, Warning and Fatal, falls through to
            // Warn. A Fatal event's exception is not forwarded.
            if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
            {
                _log.Error(logText, logEvent.Exception);
                return;
            }

            if (logEvent.Level == LogEventLevel.Error)
            {
                _log.Error(logText);
                return;
            }

            if (logEvent.Level == LogEventLevel.Information)
            {
                _log.Info(logText);
                return;
            }

            _log.Warn(logText);
        }
    }
}
