/*
 * Holds SMTP connection settings in plain settable properties and acts as its own primary account
 * source, so one instance can be passed wherever an IPrimarySmtpAccountSource is needed.
 */
using System;

namespace Pleasant.Net.Mail.Smtp {
    /// <summary>
    /// Simple SMTP connection information.
    /// </summary>
    public class SmtpAccount : IPrimarySmtpAccountSource, ISmtpAccount {
        public bool Enabled { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string From { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public bool UseSsl { get; set; }

        /// <summary>
        /// Builds an enabled account from the Gmail host, port and SSL constants; From stays unset,
        /// so SmtpMailSender falls back to the username as the sender.
        /// </summary>
        public static SmtpAccount Gmail(string username, string password) {
            if (String.IsNullOrEmpty(username))
                throw new ArgumentNullException("username", "GMail requires a username (email address).");

            if (String.IsNullOrEmpty(password))
                throw new ArgumentNullException("password");

            return new SmtpAccount {
                Enabled = true,
                Host = SmtpDefaultValues.GmailHost,
                Port = SmtpDefaultValues.GmailPort,
                UseSsl = SmtpDefaultValues.GmailUseSsl,
                Username = username,
                Password = password
            };
        }

        /// <summary>
        /// Returns this same instance, so every Get call sees later changes to its properties.
        /// </summary>
        ISmtpAccount IPrimarySmtpAccountSource.Get() {
            return this;
        }
    }
}
