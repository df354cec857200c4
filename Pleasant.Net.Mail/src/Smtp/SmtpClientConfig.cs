/*
 * Reads SMTP settings from the SmtpClientConfig section of the application configuration and
 * exposes them both as an ISmtpAccount and as an ISmtpClientConfig. When the host, port or ssl
 * attributes are missing they fall back to the Gmail constants, and enabled defaults to true.
 */
using System.Configuration;
using Pleasant.Configuration;
using Pleasant.Conversion;

namespace Pleasant.Net.Mail.Smtp {
    internal sealed class SmtpClientConfig : ConfigurationSection, ISmtpAccount, ISmtpClientConfig {
        /// <summary>
        /// Loaded once, when the type is first used; the value is null if the section is absent or
        /// is of another type.
        /// </summary>
        internal static readonly SmtpClientConfig Configuration = ConfigurationManager.GetSection("SmtpClientConfig") as SmtpClientConfig;

        /// <summary>
        /// The same section as the client settings that SmtpClientAppConfigFactory hands out.
        /// </summary>
        internal static ISmtpClientConfig Config {
            get { return Configuration; }
        }

        /// <summary>
        /// This always has a value, because the port attribute defaults to the Gmail port.
        /// </summary>
        int? ISmtpClientConfig.Port {
            get { return Port; }
        }

        bool ISmtpClientConfig.EnableSsl {
            get { return UseSsl; }
        }

        [ConfigurationProperty("host", DefaultValue = SmtpDefaultValues.GmailHost)]
        public string Host {
            get { return (string)this["host"]; }
        }

        /// <summary>
        /// A port outside 1 to 65535 fails configuration validation.
        /// </summary>
        [IntegerValidator(MinValue = 1, MaxValue = 65535)]
        [ConfigurationProperty("port", DefaultValue = SmtpDefaultValues.GmailPort)]
        public int Port {
            get { return (int)this["port"]; }
        }


        [ConfigurationProperty("ssl", DefaultValue = SmtpDefaultValues.GmailUseSsl)]
        [BooleanValidator]
        public bool UseSsl {
            // The raw attribute value is converted through NullableConverter instead of being cast
            // directly.
            get { return NullableConverter.ToBool(this["ssl"]); }
        }

        [ConfigurationProperty("username")]
        public string Username {
            get { return (string)this["username"]; }
        }


        [ConfigurationProperty("password")]
        public string Password {
            get { return (string)this["password"]; }
        }

        [ConfigurationProperty("from")]
        public string From {
            get { return (string)this["from"]; }
        }

        [ConfigurationProperty("enabled", DefaultValue = true)]
        [BooleanValidator]
        public bool Enabled {
            get { return NullableConverter.ToBool(this["enabled"]); }
        }
    }
}
