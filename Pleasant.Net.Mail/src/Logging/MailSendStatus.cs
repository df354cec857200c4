namespace Pleasant.Net.Mail.Logging
{
    /// <summary>
    /// Specifies the states of what may have happened when a message was attempted to be sent.
    /// </summary>
    public enum MailSendStatus
    {
        /// <summary>
        /// The message was sent.
        /// </summary>
        Sent,

        /// <summary>
        /// The message was not sent. This is different than a failure
        /// due to an exception affecting the message send. Unsent
        /// messages are where the application chose not to send the
        /// message. This is common when an email address is blacklisted
        /// or for testing purposes.
        /// </summary>
        Unsent,

        /// <summary>
        /// The message attempt was a failure.
        /// </summary>
        Failed,

        /// <summary>
        /// The message is in progress. The only time this value
        /// will ever show up is when logging delayed transactions,
        /// immediately after the message is queued to be sent.
        /// Once the message is actually sent, the status should
        /// reflect whether or not the transaction was successful.
        /// </summary>
        Pending,
    }
}
