/*
 * Lets NHibernate get its loggers, by name or by type, from Pleasant.Logging, each wrapped in a
 * CommonLoggingLogger.
 */
using Pleasant.Logging;

namespace NHibernate.Logging.CommonLogging
{
	public class CommonLoggingLoggerFactory : INHibernateLoggerFactory
	{
		public INHibernateLogger LoggerFor(string keyName)
		{
			return new CommonLoggingLogger(LogManager.GetLogger(keyName));
		}

		public INHibernateLogger LoggerFor(System.Type type)
		{
			return new CommonLoggingLogger(LogManager.GetLogger(type));
		}
	}
}
