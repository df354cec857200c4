/*
 * Changes a user's password on an Active Directory or OpenLDAP host from separate host and user
 * settings. The host settings feed both an HTML summary and the directory model that Bind builds.
 * Bind picks a schema by host type, creates the connection through the service locator and binds
 * as the configured user. ChangePassword then sets the new password over that connection,
 * supplying the stored current password. Call Bind before ChangePassword and Dispose afterwards;
 * failures surface as the auto-change exceptions.
 */
namespace BelriZo.Business.PasswordAutoChange
{
    using System;
    using BeltaTor;
    using BeltaTor.Model;
    using BeltaTor.DirectoryServices;
    using Pleasant.DependencyInjection;
    using BeltaTor.DirectoryServices.ActiveDirectory;
    using BeltaTor.DirectoryServices.OpenLdap;
    using BelriZo.Localization;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Host settings are validated through data annotations, with display names from localized
    /// resources; only Address and Alias are required.
    /// </summary>
    public class PasswordChangerDirectoryHostConfig
    {
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Address"),
        Required]
        public string Address { get; set; }

        [Required,
        Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Alias")]
        public string Alias { get; set; }

        /// <summary>
        /// No range is enforced here, and whatever is stored goes straight into the directory
        /// model's Port in Bind.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Port")]
        public int Port { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHostType")]
        public CredentialHostType HostType { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHostDirectorySsl")]
        public bool UseSSL { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredentialHostDirectoryAuthType")]
        public DirectoryAuthType AuthType { get; set; }

        /// <summary>
        /// Builds HTML markup; Address and Alias are HTML-encoded before insertion. A null or empty
        /// Alias leaves out the Alias line.
        /// </summary>
        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("<b>Url: </b>" + System.Net.WebUtility.HtmlEncode(this.Address) + "<br/>");
            if (!string.IsNullOrEmpty(this.Alias))
            {
                builder.Append("<b>Alias: </b>" + System.Net.WebUtility.HtmlEncode(this.Alias) + "<br/>");
            }

            // Example: Address host1, no Alias, Port 636 and UseSSL true give "<b>Url:
            // </b>host1<br/><b>Port: </b>636 (SSL)<b> Auth Type: </b>" followed by the AuthType
            // name. Port and AuthType are not encoded, and no break precedes Auth Type.
            string sslText = this.UseSSL == true ? " (SSL)" : "";
            builder.Append("<b>Port: </b>" + this.Port + sslText);
            builder.Append("<b> Auth Type: </b>" + this.AuthType);

            return builder.ToString();
        }
    }

    /// <summary>
    /// Password holds the user's current password; Bind uses it to authenticate, and ChangePassword
    /// passes it as the old password.
    /// </summary>
    public class PasswordChangerDirectoryUserConfig
    {
        public string DistinguishedName;

        public string Username;

        public string Password;
    }

    public class PasswordChangerDirectory : IPasswordChanger, IDisposable
    {
        /// <summary>
        /// Stays null until Bind creates it; while it is null, ChangePassword refuses to run and
        /// Dispose does nothing.
        /// </summary>
        private IDirectoryConnection _Connection;
        private PasswordChangerDirectoryHostConfig _hostConfig;
        private PasswordChangerDirectoryUserConfig _userConfig;
        private string _uniqueId;
        
        public PasswordChangerDirectory(PasswordChangerDirectoryHostConfig hostConfig, PasswordChangerDirectoryUserConfig userConfig)
        {
            this._hostConfig = hostConfig;
            this._userConfig = userConfig;
        }


        public void Bind()
        {
            var connectionFactory = Service.Get<IDirectoryConnectionFactory>();

            IUserDirectory directory = new BeltaTor.Model.UserDirectory()
            {
                Alias = _hostConfig.Alias,
                Host = _hostConfig.Address,
                Port = _hostConfig.Port,
                UseSSL = _hostConfig.UseSSL,
                AuthType = _hostConfig.AuthType,
            };

            // The host type selects the schema and its password send format: quoted Unicode for
            // Active Directory and plain text for OpenLDAP. The serializer writes that schema into
            // the directory model before the connection is created from it.
            if (_hostConfig.HostType == CredentialHostType.ActiveDirectory)
            {
                ActiveDirectorySchema schema = new ActiveDirectorySchema()
                {
                    PasswordSendFormat= DirectoryPasswordFormat.QuotedUnicode
                };
                directory.Name = "AD";
                directory.ConnectionType = "ActiveDirectory";
                connectionFactory.GetSchemaSerializer(directory)
                    .SerializeTo(directory, schema);
            }
            else if (_hostConfig.HostType == CredentialHostType.OpenLDAP)
            {
                OpenLdapSchema schema = new OpenLdapSchema()
                {
                    PasswordSendFormat = DirectoryPasswordFormat.PlainText
                };
                directory.Name = "OpenLdap";
                directory.ConnectionType = "OpenLdap";
                connectionFactory.GetSchemaSerializer(directory)
                    .SerializeTo(directory, schema);
            }
            else
            {
                // Any other host type stops here, before a connection exists, so Dispose will have
                // nothing to release.
                throw new BLFaultExceptionInvalidArgument(BelriZo_Website_Resources.DirectoryNotSupportedHostType);
            }


            IIdentityConfiguration config = new IdentityConfiguration(new IRole[0], new UserPolicy(), null, EmailSupportStatus.NotRequired, false, false, DirectorySupportStatus.Enabled, true, true);

            _Connection = connectionFactory.CreateDirectoryConnection(directory, config);
            
            // Only Username and DistinguishedName are filled in; GetBindingNameFor derives the
            // bind name from this user for the chosen directory.
            var user = new DirectoryUser("", _userConfig.Username, "", null, null, null, _userConfig.DistinguishedName);

            DirectoryCredentials creds = new DirectoryCredentials(_Connection.GetBindingNameFor(directory, user), this._userConfig.Password);

            // A false result and an IdentityOperationException both become a connection failure;
            // in the exception case the original is kept as the inner exception.
            try
            {
                bool connected = _Connection.Bind(creds);
                if (!connected)
                {
                    throw new PasswordAutoChangeExceptionConnectionFailed(BelriZo_Website_Resources.DirectoryUsernamePasswordIncorrect);
                }
            }
            catch (IdentityOperationException ex)
            {
                throw new PasswordAutoChangeExceptionConnectionFailed(ex.Message, ex);
            }
        }

        public void ChangePassword(string newPassword)
        {
            if (this._Connection == null)
            {
                throw new PasswordAutoChangeExceptionConnectionFailed(BelriZo_Website_Resources.DirectoryConnectionNotBound);
            }

            try
            {

                // Rebuilds the same user that Bind used, so the user config must not change
                // between the two calls.
                var user = new DirectoryUser("", _userConfig.Username, "", null, null, null, _userConfig.DistinguishedName);

                // The stored password is sent as the old value, so it must still be the one the
                // directory accepts when this runs.
                _Connection.SetPassword(user, this._userConfig.Password, newPassword);
            }
            catch (IdentityOperationException ex)
            {
                throw new PasswordAutoChangeExceptionPasswordSetFailed(ex.Message, ex);
            }
        }

        public void Dispose()
        {
            // The check makes Dispose harmless when Bind was never called or failed before the
            // connection was created.
            if (this._Connection != null)
            {
                this._Connection.Dispose();
            }
        }
    }
}
