using System;
using Pleasant.Logging;

namespace NHibernate.Logging.CommonLogging
{
	/// <summary>
	/// Writes one NHibernate logger's messages to the application's log.
	/// </summary>
	public class CommonLoggingLogger : INHibernateLogger
	{
		private readonly ILog _log;

		public CommonLoggingLogger(ILog log)
		{
			_log = log;
		}

		public bool IsEnabled(NHibernateLogLevel logLevel)
		{
			switch (logLevel)
			{
				case NHibernateLogLevel.None:
					return false;
				case NHibernateLogLevel.Trace:
					return _log.IsTraceEnabled;
				case NHibernateLogLevel.Debug:
					return _log.IsDebugEnabled;
				case NHibernateLogLevel.Info:
					return _log.IsInfoEnabled;
				case NHibernateLogLevel.Warn:
					return _log.IsWarnEnabled;
				// Every level not listed above, such as Error and Fatal, shares the Error check.
				default:
					return _log.IsErrorEnabled;
			}
		}

		public void Log(NHibernateLogLevel logLevel, NHibernateLogValues state, Exception exception)
		{
			// Checked before state.ToString(), so messages at a disabled level are never
			// formatted.
			if (!IsEnabled(logLevel))
			{
				return;
			}
			var message = state.ToString();
			switch (logLevel)
			{
				case NHibernateLogLevel.Trace:
					_log.Trace(message, exception);
					break;
				case NHibernateLogLevel.Debug:
					_log.Debug(message, exception);
					break;
				case NHibernateLogLevel.Info:
					_log.Info(message, exception);
					break;
				case NHibernateLogLevel.Warn:
					_log.Warn(message, exception);
					break;
				// None never gets here, because IsEnabled returned false for it.
				default:
					_log.Error(message, exception);
					break;
			}
		}
	}
}
