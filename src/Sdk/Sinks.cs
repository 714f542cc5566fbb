using System.IO;
using Resto.Front.Api;
using Sentry;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace Plugin.Sdk {
    /// <summary>
    /// Hands every Serilog event to the host log at the matching level; errors keep their exception.
    /// </summary>
    public sealed class HostLogSink : ILogEventSink {
        private static readonly MessageTemplateTextFormatter MessageFormatter = new MessageTemplateTextFormatter("{Message:lj}");
        private readonly ILog _hostLog;

        public HostLogSink(ILog hostLog) {
            _hostLog = hostLog;
        }

        /// <summary>
        /// The message with its string values as they are, not quoted.
        /// </summary>
        internal static string Render(LogEvent logEvent) {
            var writer = new StringWriter();
            MessageFormatter.Format(logEvent, writer);
            return writer.ToString();
        }

        public void Emit(LogEvent logEvent) {
            var message = Render(logEvent);
            switch (logEvent.Level) {
                case LogEventLevel.Verbose:
                case LogEventLevel.Debug:
                    _hostLog.Debug(message);
                    break;
                case LogEventLevel.Information:
                    _hostLog.Info(message);
                    break;
                case LogEventLevel.Warning:
                    _hostLog.Warn(message);
                    break;
                default:
                    _hostLog.Error(message, logEvent.Exception);
                    break;
            }
        }
    }

    /// <summary>
    /// Hands errors to Sentry as events with their exception, and lesser events as breadcrumbs.
    /// </summary>
    public sealed class SentrySink : ILogEventSink {
        public void Emit(LogEvent logEvent) {
            var message = HostLogSink.Render(logEvent);
            if (logEvent.Level >= LogEventLevel.Error) {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) {
                    Message = message, Level = logEvent.Level == LogEventLevel.Fatal ? SentryLevel.Fatal : SentryLevel.Error
                });
            }
            else {
                SentrySdk.AddBreadcrumb(message, level: logEvent.Level == LogEventLevel.Warning ? BreadcrumbLevel.Warning : BreadcrumbLevel.Info);
            }
        }
    }
}
