/*
 * Writes each send attempt to two logs: a one-line event whose level follows the send status, and
 * a multi-line detail record at trace level holding account information and the raw MIME text.
 * ExecuteLogging, called by the base Log, rejects a null message, then runs the event path before
 * the detail path. Each path picks a writer, returns early when that level is off, builds its text
 * from overridable parts, skips empty text and writes. Subclasses supply only the account
 * formatting and may override any step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using Pleasant.Logging;
using Pleasant.Extensions;
using Environment = System.Environment;

namespace Pleasant.Net.Mail.Logging
{
    public abstract class MailSenderLogger<TAccount, TContext> : MailLogger<TContext>
               where TAccount : class
               where TContext : MailSendContext<TAccount>
    {
        /// <summary>
        /// A blank name makes GetLogger fall back to the logger for the concrete class.
        /// </summary>
        readonly string _eventLoggerName;
        readonly string _detailLoggerName;

        protected MailSenderLogger(string eventLoggerName, string detailLoggerName)
        {
            _eventLoggerName = eventLoggerName;
            _detailLoggerName = detailLoggerName;
        }

        protected override void ExecuteLogging(ILog internalLogger, TContext context)
        {
            if (context.Message == null)
            {
                internalLogger.Error("Email logging attempt with NULL message: " + Environment.NewLine +
                                     new System.Diagnostics.StackTrace());
                return;
            }

            // Log the event
            var eventLog = GetLogger(_eventLoggerName);
            // An unmapped status throws here, before anything is written; the base Log catches it,
            // and the detail record is skipped as well.
            var eventLogWriter = GetEventLogWriter(eventLog, context);
            ExecuteLogEvent(eventLogWriter, context);

            // Log full detail
            var detailLog = GetLogger(_detailLoggerName);
            var detailLogWriter = GetDetailLogWriter(detailLog, context);
            ExecuteLogDetail(detailLogWriter, context);
        }

        protected virtual void ExecuteLogEvent(ILogWriter logWriter, TContext context)
        {
            // Checking the level first avoids building the message when it would be discarded.
            if (!logWriter.IsActive)
            {
                return;
            }

            string message = GenerateEventMessage(context);
            if (String.IsNullOrWhiteSpace(message))
            {
                return;
            }

            // Failed sends from the extensions carry their exception, which is passed to the
            // writer alongside the message.
            if (context.Exception == null)
            {
                logWriter.Log(message);
            }
            else
            {
                logWriter.Log(message, context.Exception);
            }
        }

        protected virtual string GenerateEventMessage(TContext context)
        {
            // Null or empty parts are dropped and the rest handed to StringJoin with " | ", so an
            // override can leave out a part by returning null for it.
            return GenerateEventMessageParts(context)
                .Where(x => !String.IsNullOrEmpty(x))
                .StringJoin(" | ");
        }

        protected virtual IEnumerable<string> GenerateEventMessageParts(TContext context)
        {
            return new List<string>()
            {
                FormatEventMessageIdentifier(context.Message),
                FormatEventStatus(context),
            };
        }

        protected virtual string FormatEventMessageIdentifier(MimeKit.MimeMessage message)
        {
            // A null subject gives "Message: <> TO " followed by the joined recipients.
            return String.Format(
                    "Message: <{0}> TO {1}",
                    message.Subject,
                    String.Join("; ", message.To));
        }

        protected virtual string FormatEventStatus(TContext context)
        {
            // For status Unsent with reason "blacklisted" this yields "Status: Unsent
            // [blacklisted]"; a blank reason adds nothing.
            var sb = new StringBuilder().Append("Status: ").Append(context.Status);
            if (!String.IsNullOrWhiteSpace(context.UnsentReason))
            {
                sb.Append(" [").Append(context.UnsentReason).Append("]");
            }
            return sb.ToString();
        }

        protected virtual void ExecuteLogDetail(ILogWriter logWriter, TContext context)
        {
            if (!logWriter.IsActive)
            {
                return;
            }

            string detail = GenerateDetail(context);
            if (String.IsNullOrWhiteSpace(detail))
            {
                return;
            }

            logWriter.Log(detail);
        }

        protected virtual string GenerateDetail(TContext context)
        {
            return GenerateDetailParts(context)
                .Where(x => !String.IsNullOrEmpty(x))
                .StringJoin(Environment.NewLine);
        }

        protected virtual IEnumerable<string> GenerateDetailParts(TContext context)
        {
            return new List<string>
            {
                "Logged Message Detail",
                context.Account != null ? FormatDetailAccountInfo(context.Account) :
                                          "Account not provided",
                FormatDetailRawMessage(context.Message),
            };
        }

        protected abstract string FormatDetailAccountInfo(TAccount account);

        protected virtual string FormatDetailRawMessage(MimeKit.MimeMessage message)
        {
            using (MemoryStream stream = new MemoryStream())
            using (StreamReader reader = new StreamReader(stream))
            {
                // Rewinding is needed because writing leaves the position at the end, where
                // ReadToEnd would return an empty string; disposing the reader also disposes the
                // stream.
                message.WriteTo(stream);
                stream.Seek(0, SeekOrigin.Begin);
                return reader.ReadToEnd();
            }
        }

        protected virtual ILogWriter GetEventLogWriter(ILog log, TContext context)
        {
            // Sent and Pending go to debug, Unsent to warn and Failed to error, so routine traffic
            // is the quietest.
            switch (context.Status)
            {
                case MailSendStatus.Sent:
                case MailSendStatus.Pending:
                    return LogWriter.Debug(log);
                case MailSendStatus.Unsent:
                    return LogWriter.Warn(log);
                case MailSendStatus.Failed:
                    return LogWriter.Error(log);
                default:
                    throw new InvalidOperationException(String.Format("Unable to map {0} to a logger", context.Status));
            }
        }

        protected virtual ILogWriter GetDetailLogWriter(ILog log, TContext context)
        {
            return LogWriter.Trace(log);
        }

        ILog GetLogger(string loggerName)
        {
            return !String.IsNullOrWhiteSpace(loggerName) ?
                       LogManager.GetLogger(loggerName) :
                       LogManager.GetLogger(GetType());
        }
    }
}
