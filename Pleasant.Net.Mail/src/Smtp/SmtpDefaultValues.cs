/*
 * Shared SMTP constants; the Gmail values also serve as the attribute defaults in
 * SmtpClientConfig.
 */
namespace Pleasant.Net.Mail.Smtp {
    public static class SmtpDefaultValues {
        // GMail
        public const string GmailHost = "smtp.gmail.com";
        public const int GmailPort = 587;
        public const bool GmailUseSsl = true;

        // Other
        public const int SslPort = 465;
        public const int Port = 25;
    }
}
