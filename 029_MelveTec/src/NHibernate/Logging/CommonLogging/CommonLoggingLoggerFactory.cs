using Pleasant.Logging;

namespace NHibernate.Logging.CommonLogging
{
	/// <summary>
	/// Connects NHibernate's internal logging to the application's LogManager.
	/// </summary>
	public class CommonLoggingLoggerFactory : ILoggerFactory
	{
		public IInternalLogger LoggerFor(string keyName)
		{
			return new CommonLoggingLogger(LogManager.GetLogger(keyName));
		}

		public IInternalLogger LoggerFor(System.Type type)
		{
			return new CommonLoggingLogger(LogManager.GetLogger(type));
		}
	}
}
