/*
 * Specializes the generic LDAP connection for Active Directory. It picks the bind mechanism and
 * session options, and turns AD bind-failure subcodes into localized messages. It also decides
 * which credentials a bind uses, finds a user's groups with one transitive search, and rejects
 * over-long sAMAccountName filters before a user search runs. The overrides are hooks of
 * LdapDirectoryConnection, and the AllowDefaultCredentials flag read at construction is consulted
 * on every credential lookup.
 */
namespace BeltaTor.DirectoryServices.ActiveDirectory
{
    using System.Collections.Generic;
    using System.DirectoryServices.Protocols;
    using System.Linq;
    using System.Net;

    using BeltaTor.DirectoryServices.Ldap;
    using BeltaTor.Extensions;
    using BeltaTor.Localization;
    using BeltaTor.Model;

    public class ActiveDirectoryConnection : LdapDirectoryConnection<ActiveDirectorySchema>
    {
        /// <summary>
        /// Filter key for the in-chain matching rule. Paired with a distinguished name, it makes
        /// Active Directory match entries whose member attribute reaches that name at any depth of
        /// nesting, not just through direct membership.
        /// </summary>
        internal const string LdapMatchingRuleInChain = "member:1.2.840.113556.1.4.1941:";

        /// <summary>
        /// Copied from the directory at construction, so later changes to that IUserDirectory do
        /// not affect an existing connection.
        /// </summary>
        protected readonly bool allowDefaultCredentials;

        protected internal ActiveDirectoryConnection(IUserDirectory userDirectory, IDirectorySchemaSerializer directorySchemaSerializer, ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider)
            : base(userDirectory, directorySchemaSerializer, verifyServerCertificateCallbackProvider)
        {
            this.allowDefaultCredentials = userDirectory.AllowDefaultCredentials;
        }

        /// <summary>
        /// Builds a fresh connection for the given user's own directory, reusing this instance's
        /// serializer and certificate callback provider. The credential policy of the new
        /// connection comes from that directory.
        /// </summary>
        protected override LdapDirectoryConnection<ActiveDirectorySchema> CreateConnectionForAdmin(IUser user)
        {
            return new ActiveDirectoryConnection(user.Directory, this.directorySchemaSerializer, this.verifyServerCertificateCallbackProvider);
        }

        /// <summary>
        /// Maps the configured DirectoryAuthType onto the protocol library's AuthType. Any other
        /// value throws DirectoryOperationException before any session option is set.
        /// </summary>
        protected override void AssignLdapConnectionAuth(IUserDirectory userDirectory, LdapConnection ldapConnection)
        {
            switch (userDirectory.AuthType)
            {
                case DirectoryAuthType.Negotiate:
                    ldapConnection.AuthType = AuthType.Negotiate;
                    if (!userDirectory.UseSSL)
                    {
                        // Without SSL, Negotiate traffic is sealed (encrypted) by the bind
                        // mechanism itself. With SSL, the TLS channel already protects it.
                        ldapConnection.SessionOptions.Sealing = true;
                    }

                    break;
                case DirectoryAuthType.Kerberos:
                    ldapConnection.AuthType = AuthType.Kerberos;
                    // As for Negotiate, sealing is left off with SSL.
                    if (!userDirectory.UseSSL)
                    {
                        ldapConnection.SessionOptions.Sealing = true;
                    }
                    break;
                case DirectoryAuthType.Basic:
                    ldapConnection.AuthType = AuthType.Basic;
                    break;
                default:
                    throw new DirectoryOperationException(string.Format(BeltaTor_Resources.AuthTypeUnsupported, userDirectory.AuthType));
            }

            // LDAP version 3 is set for every auth type that reaches this point.
            ldapConnection.SessionOptions.ProtocolVersion = 3;

            // With AutoBind off, the library does not bind on the first request, so a caller must
            // call Bind explicitly with the chosen credentials before searching.
            ldapConnection.AutoBind = false;
        }

        /// <summary>
        /// Result code 49 (invalid credentials) carries a subcode inside the server's message text,
        /// such as "data 52e". The first substring matched in this chain picks the localized
        /// message. A null message or an unrecognized subcode falls back to the base class's
        /// generic text.
        /// </summary>
        protected override string ResolveErrorCode49(LdapException ldapException)
        {
            if (ldapException.ServerErrorMessage == null)
            {
                return base.ResolveErrorCode49(ldapException);
            }

            if (ldapException.ServerErrorMessage.Contains("data 525"))
            {
                return BeltaTor_Resources.ERROR_49_NO_SUCH_OBJECT;
            }

            if (ldapException.ServerErrorMessage.Contains("data 52e"))
            {
                return BeltaTor_Resources.ERROR_49_LOGON_FAILURE;
            }

            if (ldapException.ServerErrorMessage.Contains("data 52f"))
            {
                return BeltaTor_Resources.ERROR_49_ACCOUNT_RESTRICTION;
            }

            if (ldapException.ServerErrorMessage.Contains("data 530"))
            {
                return BeltaTor_Resources.ERROR_49_INVALID_LOGON_HOURS;
            }

            if (ldapException.ServerErrorMessage.Contains("data 531"))
            {
                return BeltaTor_Resources.ERROR_49_INVALID_WORKSTATION;
            }

            if (ldapException.ServerErrorMessage.Contains("data 532"))
            {
                return BeltaTor_Resources.ERROR_49_PASSWORD_EXPIRED;
            }

            if (ldapException.ServerErrorMessage.Contains("data 533"))
            {
                return BeltaTor_Resources.ERROR_49_ACCOUNT_DISABLED;
            }

            if (ldapException.ServerErrorMessage.Contains("data 568"))
            {
                return BeltaTor_Resources.ERROR_49_TOO_MANY_CONTEXT_IDS;
            }

            if (ldapException.ServerErrorMessage.Contains("data 701"))
            {
                return BeltaTor_Resources.ERROR_49_ACCOUNT_EXPIRED;
            }

            if (ldapException.ServerErrorMessage.Contains("data 773"))
            {
                return BeltaTor_Resources.ERROR_49_PASSWORD_MUST_CHANGE;
            }

            if (ldapException.ServerErrorMessage.Contains("data 775"))
            {
                return BeltaTor_Resources.ERROR_49_ACCOUNT_LOCKED_OUT;
            }

            return base.ResolveErrorCode49(ldapException);
        }

        /// <summary>
        /// Chooses the bind identity. Credentials that are null or have an empty UserName take the
        /// inherited _defaultCredentials. If those are null and defaults are allowed, an empty
        /// NetworkCredential is returned; if defaults are disallowed, the same case throws
        /// DisallowedDirectoryBind.
        /// </summary>
        protected override NetworkCredential GetNetworkCredential(DirectoryCredentials credentials)
        {
            NetworkCredential result = credentials == null || string.IsNullOrEmpty(credentials.UserName) ? this._defaultCredentials : new NetworkCredential(credentials.UserName, credentials.Password);

            if (!this.allowDefaultCredentials)
            {
                // Only the user name is checked, so an explicit name with an empty password still
                // passes.
                if (result == null || string.IsNullOrEmpty(result.UserName))
                {
                    throw new IdentityOperationException(BeltaTor_Resources.DisallowedDirectoryBind);
                }
            }

            return result ?? new NetworkCredential();
        }

        /// <summary>
        /// Finds every group containing the user, directly or through nesting, in a single search.
        /// It uses a standard group query plus the in-chain filter on the user's DN, and requests
        /// only the mapped group attributes.
        /// </summary>
        protected override IEnumerable<DirectoryGroup> GetNestedGroups(DirectoryUser directoryUser)
        {
            var query = this.CreateQuery();
            query.InitializeGroupQuery(this._schema);

            query.Filters.Add(LdapMatchingRuleInChain, directoryUser.DistinguishedName);

            var requiredAttributes = this._schema.FieldMappings.ListGroupFields().ToArray();
            return this.ExecuteSearch(query, requiredAttributes).ToDirectoryGroups(this._schema);
        }

        public override IEnumerable<DirectoryUser> SearchUsers(DirectoryQuery query)
        {
            if (query == null)
            {
                throw new System.ArgumentNullException("query");
            }

            // Validation runs before the base search, so an over-long name fails before any
            // request is sent.
            this.CheckUsernameValidity(query);

            return base.SearchUsers(query);
        }

        /// <summary>
        /// Applies only to ActiveDirectoryQuery instances; other query types pass unchecked. The
        /// sAMAccountName key is compared case-insensitively, and SingleOrDefault throws if more
        /// than one filter has that key.
        /// </summary>
        private void CheckUsernameValidity(DirectoryQuery query)
        {
            var adQuery = query as ActiveDirectoryQuery;
            if (adQuery == null)
            {
                return;
            }

            string usernameFilter = adQuery.Filters.SingleOrDefault(filter => filter.Key.ToLower().Equals("sAMAccountName".ToLower())).Value;

            // The limit is 20 characters: a 20-character value passes, while a 21-character one
            // throws ActiveDirectoryUsernameTooLongException carrying the value.
            if (!string.IsNullOrEmpty(usernameFilter) && usernameFilter.Length > 20)
            {
                throw new Exceptions.ActiveDirectoryUsernameTooLongException(usernameFilter, null);
            }
        }
    }
}
