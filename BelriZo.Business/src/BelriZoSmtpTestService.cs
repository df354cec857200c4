/*
 * Sends a fixed test message through the injected primary mail sender, which confirms that the
 * SMTP settings can deliver mail.
 */
using System;
using Pleasant.Net.Mail;

namespace BelriZo.Business {
    public class BelriZoSmtpTestService : IBelriZoSmtpTestService {

        readonly IPrimaryMailSender _mailSender;

        public BelriZoSmtpTestService(Pleasant.Net.Mail.IPrimaryMailSender mailSender) {
            _mailSender = mailSender ?? throw new ArgumentNullException(nameof(mailSender));
        }

    /// <summary>
    /// The address is not validated here, and any exception from the mail sender reaches the
    /// caller.
    /// </summary>
    public void SendTestEmail(string destinationAddress) {
           _mailSender.SendMessage(destinationAddress, 
                "Pleasant Password Server - Test Email", 
                "Pleasant Password Manager SMTP test message.\n\nIf you have received this email then your SMTP configuration is correct.\nIf you have received this email in error then please disregard.");
        }
    }
}
