using System;
using System.IO;
using System.Linq;
using MimeKit;
using Pleasant.Logging;

namespace Pleasant.Net.Mail.Smtp
{
    /// <summary>
    /// The default SMTP logging implementation, based on the <see cref="LogManager"/>.
    /// </summary>
    public class DefaultSmtpMessageLogger : ISmtpMessageLogger
    {
        /// <summary>
        /// This shared logger is named after this class and is used when no logger name is given.
        /// </summary>
        private static readonly ILog DefaultLog = LogManager.GetCurrentClassLogger();

        private readonly ILog Log;

        /// <summary>
        /// Constructs a new <see cref="DefaultSmtpMessageLogger"/>.
        /// </summary>
        /// <param name="loggerName">Overrides the name of the logger used.</param>
        public DefaultSmtpMessageLogger(string loggerName = null)
        {
            // An empty name falls back to the default logger, just as null does.
            if (string.IsNullOrEmpty(loggerName))
            {
                Log = DefaultLog;
                return;
            }

            Log = LogManager.GetLogger(loggerName);
        }

        /// <inheritdoc cref="ISmtpMessageLogger.SentMessage"/>
        public void SentMessage(ISmtpAccount account, MimeMessage message)
        {
            TryLogMessage(account, message, LogSentMessage);
        }

        /// <inheritdoc cref="ISmtpMessageLogger.FailedMessage"/>
        public void FailedMessage(ISmtpAccount account, MimeMessage message, Exception exception)
        {
            // The exception is captured in the lambda so the call fits the log-and-message shape
            // that TryLogMessage expects.
            TryLogMessage(account, message, (log, msg) => LogFailedMessage(log, message, exception));
        }

        /// <inheritdoc cref="ISmtpMessageLogger.UnsentMessage"/>
        public virtual void UnsentMessage(ISmtpAccount account, MimeMessage message, string reason)
        {
            TryLogMessage(account, message, (log, msg) => LogUnsentMessage(log, message, reason));
        }

        /// <summary>
        /// Logging failures are never thrown to the caller; they are written as errors instead. If
        /// the summary step fails, the detail step is skipped.
        /// </summary>
        private void TryLogMessage(ISmtpAccount account, MimeMessage message, Action<ILog, MimeMessage> baseLogAction)
        {
            try
            {
                if (message == null)
                {
                    // Thrown only to route a null message into the catch below, so it is logged,
                    // not raised.
                    throw new InvalidOperationException("Logging attempted with NULL message.");
                }

                baseLogAction(Log, message);
            }
            catch (Exception ex)
            {
                Log.Error("Error logging SMTP message: " + ex.Message, ex);
                return;
            }

            try
            {
                // Detail runs in its own try, so a trace failure does not undo the summary that
                // was already written.
                LogMessageDetail(account, message);
            }
            catch (Exception ex)
            {
                Log.Error("Error logging SMTP message detail: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Logs the known data for a successfully sent message.
        /// </summary>
        /// <param name="log">The log to write info to at the appropriate log level.</param>
        /// <param name="message">The message that was sent.</param>
        protected virtual void LogSentMessage(ILog log, MimeMessage message)
        {
            // Successful sends are logged at debug level, with recipients joined by ", ".
            log.DebugFormat(
                "Message <{0}> sent to {1}",
                message.Subject,
                string.Join(", ", message.To));
        }

        /// <summary>
        /// Logs the known data for a message sent but resulted in an error.
        /// </summary>
        /// <param name="log">The log to write info to at the appropriate log level.</param>
        /// <param name="message">The message that was sent.</param>
        /// <param name="exception">The SMTP related exception that occurred.</param>
        protected virtual void LogFailedMessage(ILog log, MimeMessage message, Exception exception)
        {
            log.Error(
                        string.Format(
                            "Message <{0}> to {1} failed to send",
                            message.Subject,
                            string.Join(", ", message.To)),
                        exception);
        }

        /// <summary>
        /// Logs the known reason a messages was not sent.
        /// </summary>
        /// <param name="log">The log to write info to at the appropriate log level.</param>
        /// <param name="message">The message that was not sent.</param>
        /// <param name="reason">The reason for not sending the message.</param>
        /// <remarks>
        /// <a href="https://github.com/JabbR/JabbR/issues/1881">https://github.com/JabbR/JabbR/issues/1881</a>
        /// </remarks>
        protected virtual void LogUnsentMessage(ILog log, MimeMessage message, string reason)
        {
            // Unsent messages are logged at warning level, with the reason appended.
            Log.WarnFormat(
                "Message <{0}> to {1} not sent: {2}",
                message.Subject,
                string.Join(", ", message.To),
                reason);
        }

        /// <summary>
        /// Logs the final message content that was sent (via trace).
        /// </summary>
        /// <param name="message">The message that was sent.</param>
        protected virtual void LogMessageDetail(ISmtpAccount account, MimeMessage message)
        {
            // Serializing the whole message costs time and memory, so it happens only when trace
            // is enabled.
            if (!Log.IsTraceEnabled)
            {
                return;
            }

            using (var mem = new MemoryStream())
            {
                message.WriteTo(mem);
                // The stream is rewound so the reader starts from the first byte written.
                mem.Position = 0;

                // Only host, port, the SSL flag and the username go into this line, never the
                // password. A null or empty username shows as "--none--", for example "Account:
                // host:587 (SSL) [user]".
                var acct =
                    account != null ?
                    string.Format(
                        "Account: {0}:{1}{2} [{3}]",
                        account.Host,
                        account.Port,
                        account.UseSsl ?
                        " (SSL)" : "",
                        string.IsNullOrEmpty(account.Username) ?
                        "--none--" :
                        account.Username) :
                    "Account not provided";

                // The full MIME text, including headers and encoded attachments, goes to the trace
                // log.
                Log.Trace(acct + Environment.NewLine + new StreamReader(mem).ReadToEnd());
            }
        }
    }
}
