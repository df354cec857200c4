/*
 * Holds two static helpers: one checks whether a string parses as a single mail address, and the
 * other sends a short alert message through a client built from the application configuration.
 */
using System;
using System.Net.Mail;
using Pleasant.Net.Mail.Logging;
using Pleasant.Net.Mail.Smtp;

namespace Pleasant.Net.Mail
{
    public class MailHelpers
    {

        public static bool ValidateSingleAddress(string emailAddress)
        {
            try
            {
                new MailAddress(emailAddress);
            }
            catch(Exception e)
            {
                // Parse and argument errors, including null or empty input, turn into false, and
                // any other exception is rethrown to the caller.
                if (e is FormatException || e is ArgumentException || e is ArgumentNullException)
                {
                    return false;
                }

                throw;
            }

            return true;
        }

        public static void AlertPleasant(string message)
        {
            // A new client is built on each call, so the current configuration is read again each
            // time. If that client is disabled, the alert is only logged as unsent.
            var smtpClient = new PleasantSmtpClient(new SmtpClientAppConfigFactory(), new DefaultMailLogger());
            smtpClient.Send(new MailMessage { To = { "alerts@mailhost.example" }, Subject = "Red Bird Alert!", Body = message });
        }
    }
}
