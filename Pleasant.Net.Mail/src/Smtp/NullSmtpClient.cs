/*
 * Accepts messages without delivering them. It fills in a missing sender from the configuration,
 * requires at least one recipient, and then reports the message to the logger as unsent. If those
 * checks throw, it reports the message as failed and rethrows.
 */
using System;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Logging;
using Pleasant.Net.Mail.Logging;

namespace Pleasant.Net.Mail.Smtp
{
    public class NullSmtpClient
    {
        private readonly IMailLogger _logger;

        private string From { get; set; }

        public NullSmtpClient(ISmtpClientConfigFactory configFactory, IMailLogger logger)
        {
            _logger = logger;
            Initialize(configFactory.Build());
        }

        private void Initialize(ISmtpClientConfig config)
        {
            // A blank configured From falls back to the configured Username.
            From = string.IsNullOrWhiteSpace(config.From) ? config.Username : config.From;
        }

        public void Send(System.Net.Mail.MailMessage message)
        {
            try
            {
                if (message.From == null)
                    message.From = new System.Net.Mail.MailAddress(From);
                // A recipient in any one of To, CC or Bcc is enough to pass.
                if (message.To.Count == 0 && message.CC.Count == 0 && message.Bcc.Count == 0)
                    throw new Exception("Message must have a recipient");
            }
            catch(Exception exception)
            {
                _logger.FailedMessage(message, exception);
                // The exception is logged and then rethrown, so UnsentMessage is not called when a
                // check fails.
                throw;
            }

            _logger.UnsentMessage(message, "Using NullSmtpClient");
        }
    }
}
