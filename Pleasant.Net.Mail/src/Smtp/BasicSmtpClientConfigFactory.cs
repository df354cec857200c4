using System;
using System.Linq;

namespace Pleasant.Net.Mail.Smtp
{
    /// <summary>
    /// Acts as both the factory and the config it builds, so Build hands out this same mutable
    /// instance.
    /// </summary>
    public class BasicSmtpClientConfigFactory : ISmtpClientConfigFactory, ISmtpClientConfig
    {
        #region ISmtpClientConfig Members
        /// <summary>
        /// Get/Set whether or not the client is enabled.
        /// The method will only be called when enabled.
        /// </summary>
        public Boolean Enabled { get; set; }

        /// <summary>
        /// Get/Set the auth username
        /// </summary>
        public String Username { get; set; }

        /// <summary>
        /// Get/Set the auth password
        /// </summary>
        public String Password { get; set; }

        /// <summary>
        /// Get/Set the return for the "from" token
        /// </summary>
        public String From { get; set; }

        /// <summary>
        /// Get/Set the hostname of the client
        /// </summary>
        public String Host { get; set; }

        /// <summary>
        /// Get/Set the port of the host (optional)
        /// </summary>
        public Int32? Port { get; set; }

        /// <summary>
        /// Get/Set the enable SSL flag
        /// </summary>
        public Boolean EnableSsl { get; set; }
        #endregion
        #region Implementation
        /// <summary>
        /// These defaults apply until the setters are used; Host, From and Port stay null.
        /// </summary>
        public BasicSmtpClientConfigFactory()
        {
            Enabled = true;
            Username = "test@mailhost.example";
            Password = "<password>";
            EnableSsl = true;
        }

        #region ISmtpClientConfigFactory Members
        /// <summary>
        /// Every caller gets the same object, so a change made through the setters is seen by all
        /// earlier callers.
        /// </summary>
        public ISmtpClientConfig Build() { return this; }
        #endregion
        #endregion
    }
}
