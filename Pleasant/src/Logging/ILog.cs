using System;

namespace Pleasant.Logging
{
	/// <summary>
	/// A named logger. A message object is written with ToString; the *Format forms take a
	/// string.Format format and its arguments.
	/// </summary>
	public interface ILog
	{
		bool IsTraceEnabled { get; }
		bool IsDebugEnabled { get; }
		bool IsInfoEnabled { get; }
		bool IsWarnEnabled { get; }
		bool IsErrorEnabled { get; }
		bool IsFatalEnabled { get; }

		void Trace(object message);
		void Trace(object message, Exception exception);
		void TraceFormat(string format, params object[] args);
		void TraceFormat(string format, Exception exception, params object[] args);

		void Debug(object message);
		void Debug(object message, Exception exception);
		void DebugFormat(string format, params object[] args);
		void DebugFormat(string format, Exception exception, params object[] args);

		void Info(object message);
		void Info(object message, Exception exception);
		void InfoFormat(string format, params object[] args);
		void InfoFormat(string format, Exception exception, params object[] args);

		void Warn(object message);
		void Warn(object message, Exception exception);
		void WarnFormat(string format, params object[] args);
		void WarnFormat(string format, Exception exception, params object[] args);

		void Error(object message);
		void Error(object message, Exception exception);
		void ErrorFormat(string format, params object[] args);
		void ErrorFormat(string format, Exception exception, params object[] args);

		void Fatal(object message);
		void Fatal(object message, Exception exception);
		void FatalFormat(string format, params object[] args);
		void FatalFormat(string format, Exception exception, params object[] args);
	}

	/// <summary>
	/// Sends rendered log lines to a central place (the "Centralized" NLog target writes to it).
	/// </summary>
	public interface ICentralizedLogSender
	{
		void SendLogMessage(string message);
	}
}
