namespace Pleasant.Net.Mail.Smtp {
    /// <summary>
    /// Enabled false makes the sender skip the message without any error.
    /// </summary>
    public interface ISmtpAccount {
        bool Enabled { get; }

        string Username { get; }

        string Password { get; }

        /// <summary>
        /// Default 'From' address to use when an 'EmailMessage' has no 'From' value specified.
        /// </summary>
        string From { get; }

        string Host { get; }

        int Port { get; }

        bool UseSsl { get; }
    }
}
