using System;
using MimeKit;

namespace Pleasant.Net.Mail.Smtp
{
    /// <summary>
    /// The default <see cref="ISmtpAccountTester"/> implementation.
    /// </summary>
    public class SmtpAccountTester : ISmtpAccountTester
    {
        private readonly ISmtpAccountValidator _validator;

        /// <summary>
        /// Constructs a new <see cref="SmtpAccountTester"/> instance.
        /// </summary>
        /// <param name="validator">The <see cref="ISmtpAccountValidator"/> to use to validate the account before attempting to send.</param>
        /// <exception cref="ArgumentNullException">Thrown if the validator parameter is NULL.</exception>
        public SmtpAccountTester(
            ISmtpAccountValidator validator)
        {
            if (validator == null)
            {
                throw new ArgumentNullException("validator");
            }

            _validator = validator;
        }

        /// <summary>
        /// Attempts to send an email using your account details to test the ability to send email correctly.
        /// </summary>
        /// <param name="account">The account whose settings should be tested.</param>
        /// <param name="message">The message that should be attempted to send.</param>
        public void Test(ISmtpAccount account, MimeMessage message)
        {
            // The message is not checked here; a null message is handed to SmtpMailSender as is.
            if (account == null)
            {
                throw new ArgumentNullException("account");
            }

            // A new sender per call fixes the account under test and uses a logger that turns an
            // unsent outcome into an exception.
            var sender =
                new SmtpMailSender(
                    new TestAccountSource(account),
                    _validator,
                    new TestSmtpMessageLogger());

            sender.Send(message);
        }

        /// <summary>
        /// This always returns the account under test, whatever primary account is configured
        /// elsewhere.
        /// </summary>
        private class TestAccountSource : IPrimarySmtpAccountSource
        {
            private readonly ISmtpAccount _account;

            public TestAccountSource(ISmtpAccount account)
            {
                _account = account;
            }

            public ISmtpAccount Get()
            {
                return _account;
            }
        }

        /// <summary>
        /// Sent and failed outcomes are ignored here; only an unsent outcome throws.
        /// </summary>
        private class TestSmtpMessageLogger : ISmtpMessageLogger
        {
            public void SentMessage(ISmtpAccount account, MimeMessage message)
            {
            }

            public void FailedMessage(ISmtpAccount account, MimeMessage message, Exception exception)
            {
            }

            public void UnsentMessage(ISmtpAccount account, MimeMessage message, string reason)
            {
                // Throwing makes an unsent outcome fail the test instead of passing silently.
                throw new MailSenderException("Message not sent: " + reason);
            }
        }
    }
}
