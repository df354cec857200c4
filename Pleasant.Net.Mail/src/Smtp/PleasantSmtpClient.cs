/*
 * Wraps one SmtpClient that is configured once, from a factory, when the object is built. Send is
 * the single path out: the two convenience methods build a MailMessage and pass it to Send. Send
 * checks Enabled, fills in a missing sender, delivers the message, and reports sent, unsent or
 * failed to the logger.
 */
using System.IO;
using System.Net;
using System.Net.Mail;
using Pleasant.Logging;
using Pleasant.Net.Mail.Logging;

namespace Pleasant.Net.Mail.Smtp
{
    public class PleasantSmtpClient
    {
        private readonly IMailLogger _logger;
        /// <summary>
        /// This one client is kept for the object's lifetime and reused for every send.
        /// </summary>
        private readonly SmtpClient _client = new SmtpClient();

        private string From { get; set; }
        public bool Enabled { get; set; }
        public bool IsInvalidConfig { get; set; }
        
        public PleasantSmtpClient(ISmtpClientConfigFactory configFactory, IMailLogger logger)
        {
            _logger = logger;
            Initialize(configFactory.Build());
        }

        private void Initialize(ISmtpClientConfig smtpClientConfig)
        {
            // The starting port is 465 with SSL and 25 without it; the blank-host and
            // explicit-port branches below can override this choice.
            _client.Port = smtpClientConfig.EnableSsl ? 465 : 25;
            _client.EnableSsl = smtpClientConfig.EnableSsl;
            // The timeout is given in milliseconds: 10*60*1000 is 600000, which is ten minutes.
            _client.Timeout = 10*60*1000;
            Enabled = smtpClientConfig.Enabled;

            // A blank host switches to a fixed fallback host on port 587 with SSL forced on, and
            // the configuration is flagged invalid when either the username or the password is
            // missing.
            if (string.IsNullOrWhiteSpace(smtpClientConfig.Host))
            {
                _client.Host = "smtp.gmail.com";
                _client.Port = 587;
                _client.EnableSsl = true;

                if (string.IsNullOrWhiteSpace(smtpClientConfig.Username) || string.IsNullOrWhiteSpace(smtpClientConfig.Password))
                    IsInvalidConfig = true;
            }
            else
            {
                _client.Host = smtpClientConfig.Host;
            }

            // An explicit port overrides both earlier choices and restores EnableSsl from the
            // configuration. For example, a blank host with Port 25 and EnableSsl false ends up on
            // the fallback host at port 25 without SSL.
            if (smtpClientConfig.Port != null)
            {
                _client.Port = smtpClientConfig.Port.Value;
                _client.EnableSsl = smtpClientConfig.EnableSsl;
            }

            // Credentials are set only when a username is given, and that username becomes the
            // default sender.
            if (!string.IsNullOrWhiteSpace(smtpClientConfig.Username))
            {
                _client.UseDefaultCredentials = false;
                _client.Credentials = new NetworkCredential(smtpClientConfig.Username, smtpClientConfig.Password);
                From = smtpClientConfig.Username;
            }


            // A configured From wins over the username; if both are blank, From stays null.
            if (!string.IsNullOrWhiteSpace(smtpClientConfig.From))
            {
                From = smtpClientConfig.From;
            }
        }

        /// <summary>
        /// Sends the HTML file as the message's HTML body, with the plain text as its alternative.
        /// </summary>
        public void sendhtmlfile(string htmlFile, string plainText, string recipient, string subject)
        {
            var message = new MailMessage { To = { recipient }, Subject = subject, Body = plainText };
            // The plain text stays as Body, and the HTML is added as a text/html alternate view. A
            // missing file makes ReadAllText throw before anything is sent.
            message.AlternateViews.Add(AlternateView.CreateAlternateViewFromString(File.ReadAllText(htmlFile), null, "text/html"));
            Send(message);
        }

        /// <summary>
        /// Sends the HTML as the message body, with the files attached.
        /// </summary>
        public void SendHtmlMessage(string recipient, string subject, string html, string[] attachmentFiles)
        {
            var message = new MailMessage { To = { recipient }, Subject = subject, Body = html, IsBodyHtml = true };
            // Each path is opened as an attachment while the message is being built, before Send
            // runs.
            foreach (var file in attachmentFiles)
                message.Attachments.Add(new Attachment(file));
            Send(message);
        }

        ///<summary>
        /// Send email
        ///</summary>
        ///<param name="message">Message with filled To, Subject, Body</param>
        public void Send(MailMessage message)
        {
            // When the client is disabled, the message is logged as unsent and nothing is
            // contacted.
            if (!Enabled)
            {
                _logger.UnsentMessage(message, "PleasantSmtpClient disabled.");
                return;
            }

            if(IsInvalidConfig)
            {
                _logger.UnsentMessage(message, "Invalid configuration or missing credentials.");
            }

            // Only a null sender is filled in. If the configured sender is null or blank, the
            // MailAddress constructor throws here, outside the try, so that error reaches the
            // caller without a FailedMessage call.
            if (message.From == null)
                message.From = new System.Net.Mail.MailAddress(@From);

            try
            {
                // Delivery errors are logged as failed and then rethrown, and SentMessage is
                // reached only after a successful send.
                _client.Send(message);
            }
            catch(System.Exception exception)
            {
                _logger.FailedMessage(message, exception);
                throw;
            }

            _logger.SentMessage(message);
        }
    }
}
