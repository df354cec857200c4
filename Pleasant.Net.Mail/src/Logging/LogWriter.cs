/*
 * Adapts an ILog to one fixed severity so callers can check and write at that level without
 * knowing which level it is. Each static factory builds a writer from three selectors that pick
 * that level's enabled flag and its two write overloads. MailSenderLogger chooses among these
 * factories when it picks the event and detail writers.
 */
using System;
using Pleasant.Logging;

namespace Pleasant.Net.Mail.Logging
{
    public class LogWriter : ILogWriter
    {
        readonly ILog _log;
        /// <summary>
        /// The selectors are applied to _log on every use, so IsActive reflects the log's current
        /// level setting rather than a value captured at construction.
        /// </summary>
        readonly Func<ILog, bool> _isActiveDelegate;
        readonly Func<ILog, Action<object>> _logDelegate;
        readonly Func<ILog, Action<object, Exception>> _logExceptionDelegate;

        /// <summary>
        /// Private so that instances come only from the factories below, which keep the flag and
        /// both write methods on the same level.
        /// </summary>
        private LogWriter(
                ILog log,
                Func<ILog, bool> isActiveDelegate,
                Func<ILog, Action<object>> logDelegate,
                Func<ILog, Action<object, Exception>> logExceptionDelegate)
        {
            _log = log;
            _isActiveDelegate = isActiveDelegate;
            _logDelegate = logDelegate;
            _logExceptionDelegate = logExceptionDelegate;
        }

        public bool IsActive
        {
            get { return _isActiveDelegate(_log); }
        }

        public void Log(string entry)
        {
            // The selector returns a delegate bound to _log, which is then invoked with the entry.
            _logDelegate(_log)(entry);
        }

        public void Log(string entry, Exception exception)
        {
            _logExceptionDelegate(_log)(entry, exception);
        }

        public static ILogWriter Error(ILog log)
        {
            return new LogWriter(log,
                                 l => l.IsErrorEnabled,
                                 l => l.Error,
                                 l => l.Error);
        }

        public static ILogWriter Warn(ILog log)
        {
            return new LogWriter(log,
                                 l => l.IsWarnEnabled,
                                 l => l.Warn,
                                 l => l.Warn);
        }

        public static ILogWriter Info(ILog log)
        {
            return new LogWriter(log,
                                 l => l.IsInfoEnabled,
                                 l => l.Info,
                                 l => l.Info);
        }

        public static ILogWriter Debug(ILog log)
        {
            return new LogWriter(log,
                                 l => l.IsDebugEnabled,
                                 l => l.Debug,
                                 l => l.Debug);
        }

        public static ILogWriter Trace(ILog log)
        {
            return new LogWriter(log,
                                 l => l.IsTraceEnabled,
                                 l => l.Trace,
                                 l => l.Trace);
        }
    }
}
