using System;
using System.Linq;

namespace Pleasant.Net.Mail.Smtp
{
    /// <summary>
    /// Read-only view of SMTP settings; ISmtpClientConfigFactory.Build returns it.
    /// </summary>
    public interface ISmtpClientConfig
    {
        /// <summary>
        /// Get whether or not the client is enabled.
        /// The method will only be called when enabled.
        /// </summary>
        Boolean Enabled { get; }

        /// <summary>
        /// Get the auth username
        /// </summary>
        String Username { get; }

        /// <summary>
        /// Get the auth password
        /// </summary>
        String Password { get; }

        /// <summary>
        /// Get the return for the "from" token
        /// </summary>
        String From { get; }

        /// <summary>
        /// Get the hostname of the client
        /// </summary>
        String Host { get; }

        /// <summary>
        /// Get the port of the host (optional)
        /// </summary>
        Int32? Port { get; }

        /// <summary>
        /// Get the enable SSL flag
        /// </summary>
        Boolean EnableSsl { get; }
    }
}
