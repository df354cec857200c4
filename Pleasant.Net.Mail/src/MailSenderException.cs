/*
 * A sealed exception that adds nothing to Exception beyond its constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Pleasant.Net.Mail
{
    [Serializable]
    public sealed class MailSenderException : Exception
    {
        public MailSenderException()
            : base()
        { }

        public MailSenderException(string message)
            : base(message)
        { }

        public MailSenderException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Used by serialization to restore the message and inner exception of a [Serializable]
        /// instance.
        /// </summary>
        private MailSenderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
