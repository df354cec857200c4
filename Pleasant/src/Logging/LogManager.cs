using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using NLog;
using NLog.Config;
using Pleasant.Logging.Internals;

namespace Pleasant.Logging
{
	/// <summary>
	/// Gives loggers that write through NLog, configured as NLog is (NLog.config or code). The
	/// "Centralized" target and the "PleasantLogDefault" layout renderer can be named there.
	/// </summary>
	public static class LogManager
	{
		/// <summary>
		/// Registers the custom target and layout renderer once, before any GetLogger here reaches
		/// NLog. A configuration that names them can then be resolved when NLog loads it.
		/// </summary>
		static LogManager()
		{
			ConfigurationItemFactory.Default.Targets.RegisterDefinition("Centralized", typeof(CentralizedLogService));
			ConfigurationItemFactory.Default.LayoutRenderers.RegisterDefinition(PleasantLogDefaultRenderer.Name, typeof(PleasantLogDefaultRenderer));
		}

		/// <summary>
		/// Each call makes a new wrapper, and NLog returns the same Logger for the same name.
		/// </summary>
		public static ILog GetLogger(string name) => new NLogLog(NLog.LogManager.GetLogger(name));

		/// <summary>
		/// Nested types are named with "+", as in Type.FullName, for example "Outer+Inner".
		/// </summary>
		public static ILog GetLogger(Type type) => GetLogger(type.FullName);

		public static ILog GetLogger<T>() => GetLogger(typeof(T));

		/// <summary>A logger named after the calling class.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ILog GetCurrentClassLogger()
		{
			// NoInlining keeps this method as its own frame, so frame 1 is the method that called
			// it.
			var type = new StackFrame(1, false).GetMethod().DeclaringType;
			// Lambdas and iterators run in compiler-made nested classes; name the class that holds them.
			while (type.DeclaringType != null && type.Name.StartsWith("<", StringComparison.Ordinal))
				type = type.DeclaringType;
			return GetLogger(type);
		}

		private sealed class NLogLog : ILog
		{
			private readonly Logger _logger;

			public NLogLog(Logger logger) { _logger = logger; }

			/// <summary>
			/// The level is checked first, so a disabled level costs no string conversion. A null
			/// message logs as "". An Exception passed as the message is attached when no exception
			/// is given.
			/// </summary>
			private void Write(LogLevel level, Exception exception, object message)
			{
				if (_logger.IsEnabled(level))
					_logger.Log(new LogEventInfo(level, _logger.Name, Convert.ToString(message, CultureInfo.InvariantCulture)) { Exception = exception ?? message as Exception });
			}

			/// <summary>
			/// Formatting uses the invariant culture and happens only for enabled levels. A bad
			/// format string throws FormatException from String.Format.
			/// </summary>
			private void Write(LogLevel level, Exception exception, string format, object[] args)
			{
				if (_logger.IsEnabled(level))
					Write(level, exception, String.Format(CultureInfo.InvariantCulture, format, args));
			}

			public bool IsTraceEnabled => _logger.IsTraceEnabled;
			public bool IsDebugEnabled => _logger.IsDebugEnabled;
			public bool IsInfoEnabled => _logger.IsInfoEnabled;
			public bool IsWarnEnabled => _logger.IsWarnEnabled;
			public bool IsErrorEnabled => _logger.IsErrorEnabled;
			public bool IsFatalEnabled => _logger.IsFatalEnabled;

			public void Trace(object message) => Write(LogLevel.Trace, null, message);
			public void Trace(object message, Exception exception) => Write(LogLevel.Trace, exception, message);
			public void TraceFormat(string format, params object[] args) => Write(LogLevel.Trace, null, format, args);
			public void TraceFormat(string format, Exception exception, params object[] args) => Write(LogLevel.Trace, exception, format, args);

			public void Debug(object message) => Write(LogLevel.Debug, null, message);
			public void Debug(object message, Exception exception) => Write(LogLevel.Debug, exception, message);
			public void DebugFormat(string format, params object[] args) => Write(LogLevel.Debug, null, format, args);
			public void DebugFormat(string format, Exception exception, params object[] args) => Write(LogLevel.Debug, exception, format, args);

			public void Info(object message) => Write(LogLevel.Info, null, message);
			public void Info(object message, Exception exception) => Write(LogLevel.Info, exception, message);
			public void InfoFormat(string format, params object[] args) => Write(LogLevel.Info, null, format, args);
			public void InfoFormat(string format, Exception exception, params object[] args) => Write(LogLevel.Info, exception, format, args);

			public void Warn(object message) => Write(LogLevel.Warn, null, message);
			public void Warn(object message, Exception exception) => Write(LogLevel.Warn, exception, message);
			public void WarnFormat(string format, params object[] args) => Write(LogLevel.Warn, null, format, args);
			public void WarnFormat(string format, Exception exception, params object[] args) => Write(LogLevel.Warn, exception, format, args);

			public void Error(object message) => Write(LogLevel.Error, null, message);
			public void Error(object message, Exception exception) => Write(LogLevel.Error, exception, message);
			public void ErrorFormat(string format, params object[] args) => Write(LogLevel.Error, null, format, args);
			public void ErrorFormat(string format, Exception exception, params object[] args) => Write(LogLevel.Error, exception, format, args);

			public void Fatal(object message) => Write(LogLevel.Fatal, null, message);
			public void Fatal(object message, Exception exception) => Write(LogLevel.Fatal, exception, message);
			public void FatalFormat(string format, params object[] args) => Write(LogLevel.Fatal, null, format, args);
			public void FatalFormat(string format, Exception exception, params object[] args) => Write(LogLevel.Fatal, exception, format, args);
		}
	}
}
