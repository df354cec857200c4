using System;
using System.Net.Mail;
using MimeKit;

namespace Pleasant.Net.Mail.Smtp
{
    /// <summary>
    /// <see cref="ISmtpAccountTester"/> extensions.
    /// </summary>
    public static class SmtpAccountTesterExtensions
    {
        /// <summary>
        /// These are the subject and body sent by the short Test overload.
        /// </summary>
        private const string DefaultSubject = "Test Email";
        private const string DefaultMessage = "This is a testing email. Your SMTP account settings are correct.";

        /// <summary>
        /// Attempts to send an email using your account details to test the ability to send email correctly.
        /// </summary>
        /// <param name="message">Message.</param>
        public static void Test(this ISmtpAccountTester tester, ISmtpAccount account, MailMessage message)
        {
            // Only tester is checked here. Null account and null message are passed on for the
            // tester to handle.
            if (tester == null)
            {
                throw new ArgumentNullException("tester");
            }

            // A null MailMessage is passed on as null instead of being converted to MimeKit.
            var actualMessage = message == null ?
                null :
                MimeMessage.CreateFromMailMessage(message);

            tester.Test(account, actualMessage);
        }

        /// <summary>
        /// Attempts to send an email using your account details to test the ability to send email correctly.
        /// </summary>
        /// <param name="to">The message destination.</param>
        /// <param name="from">The message source.</param>
        public static void Test(this ISmtpAccountTester tester, ISmtpAccount account, string to, string from = null)
        {
            if (tester == null)
            {
                throw new ArgumentNullException("tester");
            }

            // This sends the fixed test subject and body with no Reply-To. A null or blank from is
            // left out.
            tester.Test(account, MimeMessageHelper.Create(to, DefaultSubject, from, null, DefaultMessage));
        }

        /// <summary>
        /// Attempts to send an email using your account details to test the ability to send email correctly.
        /// </summary>
        /// <param name="to">The message destination.</param>
        /// <param name="subject">The message subject.</param>
        /// <param name="message">The message content.</param>
        /// <param name="from">The message source.</param>
        public static void Test(
            this ISmtpAccountTester tester,
            ISmtpAccount account,
            string to,
            string subject,
            string message,
            string from = null)
        {
            if (tester == null)
            {
                throw new ArgumentNullException("tester");
            }

            // A null message text produces a message with no body.
            tester.Test(account, MimeMessageHelper.Create(to, subject, from, null, message));
        }
    }
}
