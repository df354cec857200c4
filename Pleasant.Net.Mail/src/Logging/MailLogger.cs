using System;
using Pleasant.Logging;
using Environment = System.Environment;

namespace Pleasant.Net.Mail.Logging
{
    /// <summary>
    /// Base class for mail loggers that require the context of the message being logged to function.
    /// </summary>
    public abstract class MailLogger<TContext> : IMailLogger<TContext> where TContext : class
    {
        /// <summary>
        /// Serializes an abstract record of an email send attempt to the appropriate log.
        /// </summary>
        /// <param name="context">The context of the message to log.</param>
        public void Log(TContext context)
        {
            ILog logger;
            try
            {
                // Failing to obtain a logger drops the record silently, because there is nowhere
                // to report it.
                logger = LogManager.GetLogger(GetType());
            }
            catch (Exception)
            {
                // Don't break everything if there's a problem
                return;
            }

            // A null context is logged with a stack trace so the caller that passed it can be
            // found.
            if (context == null)
            {
                logger.Error("Email logging attempt with NULL context: " + Environment.NewLine +
                             new System.Diagnostics.StackTrace());
                return;
            }

            // Any exception from formatting or writing is caught here, so logging never breaks the
            // send path that called it.
            try
            {
                ExecuteLogging(logger, context);
            }
            catch (Exception e)
            {
                logger.Error("Error logging email. No email record was generated.", e);
            }
        }

        /// <summary>
        /// Serializes an abstract record of an email send attempt to the appropriate log.
        /// This method will attempt to copy the record to the log, serializing any
        /// relevant attachments.
        /// </summary>
        /// <param name="internalLogger">The logger responsible for logging messages for this class.
        /// Use this to log events that happen because of this logger, not because of a generic
        /// email attempt.</param>
        /// <param name="context">The context of what happened.</param>
        protected abstract void ExecuteLogging(ILog internalLogger, TContext context);
    }
}
