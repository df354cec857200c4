/*
 * Wraps a System.DirectoryServices.Protocols LdapConnection to authenticate against an LDAP
 * directory, read users, groups and group memberships, and set passwords, with attribute names and
 * bases taken from a TSchema deserialized from the user directory settings. The constructor
 * configures SSL and authentication but turns off automatic binding, so Bind must be called once
 * and succeed before any search. Every search goes through ExecuteSearch, which resolves the base
 * with GetAbsoluteDN and turns any failed response into an IdentityOperationException. When the
 * schema has no base DN, the root naming context is fetched from the server once and cached.
 * Virtual members let subclasses change the query factory, authentication setup, error handling
 * and group lookups.
 */
namespace BeltaTor.DirectoryServices.Ldap {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.DirectoryServices.Protocols;
    using System.Linq;
    using System.Net;
    using System.Text;
    using Localization;
    using Model;
    using Pleasant.Core;
    using Pleasant.Extensions;
    using BeltaTor.DirectoryServices;
    using BeltaTor.Model;
    using Pleasant.Logging;
    using Resources = Localization.BeltaTor_Resources;

    /// <summary>
    /// Each instance owns one LdapConnection, allows a single bind and releases the connection on
    /// Dispose; it is not reusable after Dispose.
    /// </summary>
    public class LdapDirectoryConnection<TSchema> : IDirectoryConnection, IDisposable where TSchema : LdapSchemaBase {
        protected static readonly ILog Log = LogManager.GetCurrentClassLogger();
        protected readonly LdapConnection _connection;
        protected readonly TSchema _schema;
        protected readonly NetworkCredential _defaultCredentials;
        /// <summary>
        /// Set only after a successful Bind and never cleared, so a second Bind throws rather than
        /// rebinding as another user.
        /// </summary>
        protected bool _isBound;
        /// <summary>
        /// Cache for the server's root naming context, filled lazily by GetAbsoluteDN the first
        /// time a search runs without a configured base DN.
        /// </summary>
        protected string _loadedRootNamingContext;
        protected bool _isDisposed;
        protected readonly IDirectorySchemaSerializer directorySchemaSerializer;
        protected readonly ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider;

        /// <summary>
        /// The two providers are assigned before CreateLdapConnection runs, because the SSL setup
        /// there reads verifyServerCertificateCallbackProvider. The "as" cast leaves _schema null
        /// if the deserialized schema is not a TSchema. Without a configured user name,
        /// _defaultCredentials stays null, and a later Bind(null) then throws
        /// DisallowedDirectoryBind.
        /// </summary>
        protected internal LdapDirectoryConnection(IUserDirectory userDirectory, IDirectorySchemaSerializer directorySchemaSerializer, ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider) {
            this.directorySchemaSerializer = directorySchemaSerializer;
            this.verifyServerCertificateCallbackProvider = verifyServerCertificateCallbackProvider;
            _connection = CreateLdapConnection(userDirectory);
            _schema = this.directorySchemaSerializer.DeserializeFrom(userDirectory) as TSchema;
            _defaultCredentials = !string.IsNullOrEmpty(userDirectory.Username)
                                      ? new NetworkCredential(userDirectory.Username, userDirectory.PlainTextPassword)
                                      : null;
        }

        protected virtual LdapQuery CreateQuery() {
            return new LdapQuery();
        }

        /// <summary>
        /// Builds a separate connection from the user's own directory settings, so
        /// GetBindingNameFor can bind with that directory's service credentials without touching
        /// this instance's bind state.
        /// </summary>
        protected virtual LdapDirectoryConnection<TSchema> CreateConnectionForAdmin(IUser user) {
            return new LdapDirectoryConnection<TSchema>(user.Directory, directorySchemaSerializer, verifyServerCertificateCallbackProvider);
        }


        /// <summary>
        /// If any configuration step throws, such as an unsupported auth type in
        /// AssignLdapConnectionAuth, the partly built connection is disposed before the exception
        /// is rethrown.
        /// </summary>
        private LdapConnection CreateLdapConnection(IUserDirectory userDirectory) {
            LdapConnection ldapConnection = null;
            try {
                ldapConnection = new LdapConnection(new LdapDirectoryIdentifier(userDirectory.Host, userDirectory.Port));
                if (userDirectory.UseSSL) {
                    ldapConnection.SessionOptions.SecureSocketLayer = true;
                    // With SSL on, the server certificate is checked by the provider's callback
                    // rather than by the default validation.
                    ldapConnection.SessionOptions.VerifyServerCertificate = verifyServerCertificateCallbackProvider.CustomVerifyServerCertificateCallback();
                }
                AssignLdapConnectionAuth(userDirectory, ldapConnection);
                return ldapConnection;
            }
            catch {
                ldapConnection?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Only Kerberos and Basic are accepted; Negotiate and any other value throw, so such a
        /// directory cannot be connected at all.
        /// </summary>
        protected virtual void AssignLdapConnectionAuth(IUserDirectory userDirectory, LdapConnection ldapConnection) {
            switch (userDirectory.AuthType) {
            case DirectoryAuthType.Kerberos:
                ldapConnection.AuthType = AuthType.Kerberos;
                // Sealing is only forced without SSL; an SSL session is already encrypted.
                if (!userDirectory.UseSSL)
                    ldapConnection.SessionOptions.Sealing = true; // allow secure encryption
                break;
            case DirectoryAuthType.Basic:
                ldapConnection.AuthType = AuthType.Basic;
                break;
            case DirectoryAuthType.Negotiate:
            default:
                throw new DirectoryOperationException(string.Format(Resources.AuthTypeUnsupported, userDirectory.AuthType));
            }
            // Protocol version and AutoBind are set only after a supported auth type, so they are
            // applied to every connection that is returned.
            ldapConnection.SessionOptions.ProtocolVersion = 3;
            ldapConnection.AutoBind = false; // no auto authenticatation
        }

        /// <summary>
        /// Safe to call more than once; later calls do nothing, and other members then throw
        /// ObjectDisposedException through ThrowIfDisposed.
        /// </summary>
        public virtual void Dispose() {
            if (_isDisposed) return;
            _connection.Dispose();
            _isDisposed = true;
        }

        /// <summary>
        /// Returns true on success, false for rejected credentials, and throws for other directory
        /// failures or a second call. With null credentials or an empty user name, it binds with
        /// the directory's configured default credentials.
        /// </summary>
        public virtual bool Bind(DirectoryCredentials credentials) {
            ThrowIfDisposed();
            if (_isBound) throw new IdentityOperationException(Resources.DirectoryUnableToRebind);
            // A simple bind with a user name but no password would be accepted as an
            // unauthenticated bind, so it is treated as bad credentials.
            if (_connection.AuthType == AuthType.Basic && credentials != null && !string.IsNullOrEmpty(credentials.UserName) && string.IsNullOrEmpty(credentials.Password))
                return false;

            // The stopwatch covers only the network bind, and the finally block logs the elapsed
            // time whether the bind succeeds, fails or throws.
            Stopwatch stopwatch = new Stopwatch(); stopwatch.Start();
            NetworkCredential networkCredential = GetNetworkCredential(credentials);
            try {
                _connection.Bind(networkCredential);
            }
            catch (LdapException ex) {
                return HandleLdapException(ex, networkCredential);
            }
            catch (DirectoryException ex) {
                // A general DirectoryException carries no LDAP error code, so null fills the code
                // slot of the message.
                string message = string.Format(Resources.DirectoryCannotCompleteBinding, null, ex.Message);
                throw new IdentityOperationException(message, ex);
            }
            finally {
                stopwatch.Stop();
                Log.TraceFormat("Bind attempt to {0} completed in {1}ms", _connection.SessionOptions.HostName, stopwatch.ElapsedMilliseconds);
            }


            // Reached only when _connection.Bind did not throw; every catch path returns or throws
            // first.
            _isBound = true;
            return true;
        }

        /// <summary>
        /// Error 49 means the server rejected the user name or password; this becomes a false
        /// return with a debug log showing host, user name and server message. Any other code
        /// becomes an IdentityOperationException whose message includes the code.
        /// </summary>
        protected virtual bool HandleLdapException(LdapException ldapException, NetworkCredential networkCredential) {
            if (ldapException.ErrorCode == 49) /*LDAP_INVALID_CREDENTIALS*/ {
                var err49Resolved = ResolveErrorCode49(ldapException);
                var message = string.Format("LDAP Bind Failed: [{0} --> {1}] (Error Code: {2}):{3} : {4}",
                    _connection.SessionOptions.HostName, 
                    networkCredential.UserName, 
                    ldapException.ErrorCode,
                    err49Resolved,
                    ldapException.ServerErrorMessage ?? ldapException.Message);
                Log.Debug(message, ldapException);
                return false;
            } else {
                var message = string.Format(Resources.DirectoryCannotCompleteBinding, ldapException.ErrorCode, ldapException.ServerErrorMessage ?? ldapException.Message);
                throw new IdentityOperationException(message, ldapException);
            }
        }


        /// <summary>
        /// Hook for adding detail to an error-49 log line; the base version always returns the same
        /// generic bad-user-name-or-password text.
        /// </summary>
        protected virtual string ResolveErrorCode49(LdapException ldapException) {
            return Resources.ERROR_49_BAD_USERNAME_OR_PASSWORD;
        }
        
        protected virtual NetworkCredential GetNetworkCredential(DirectoryCredentials credentials) {
            // Treat NULL or empty username as using our connection defaults
            // note: scenario of binding with credentials as one user and connecting as another (delegation)
            // isn't supported, so when username is null - the password isn't used.
            NetworkCredential networkCredential = (credentials == null || string.IsNullOrEmpty(credentials.UserName))
                                       ? _defaultCredentials
                                       : new NetworkCredential(credentials.UserName, credentials.Password);

            // Also covers the case where no default credentials are configured, so an anonymous
            // bind is never attempted.
            if (networkCredential == null || string.IsNullOrEmpty(networkCredential.UserName)) {
                throw new IdentityOperationException(Resources.DisallowedDirectoryBind);
            }

            return networkCredential;
        }

        /// <summary>
        /// Only an LdapQuery is accepted, because ExecuteSearch needs its filter string, scope and
        /// base settings. The argument checks run before the disposed and bound checks.
        /// </summary>
        public virtual IEnumerable<DirectoryUser> SearchUsers(DirectoryQuery query) {
            if (query == null) throw new ArgumentNullException(nameof(query));
            LdapQuery ldapQuery = query as LdapQuery;
            if (ldapQuery == null) throw new ArgumentException("query is not an LdapQuery");
            ThrowIfDisposed();
            ThrowIfNotBound();
            SearchResultEntryCollection results = ExecuteSearch(ldapQuery, _schema.FieldMappings.ListUserFields().ToArray());
            return results.ToDirectoryUsers(_schema);
        }

        /// <summary>
        /// Any search failure, including a malformed or unknown identifier, is logged at debug
        /// level and returned as null. One match is returned as a user, and no match also returns
        /// null.
        /// </summary>
        public virtual DirectoryUser GetUser(string uniqueDirectoryId) {
            if (string.IsNullOrEmpty(uniqueDirectoryId)) throw new ArgumentNullException(nameof(uniqueDirectoryId));
            ThrowIfDisposed();
            ThrowIfNotBound();
            try {
                var query = CreateQuery();
                // The selector passes the schema's user RDN, which marks the identifier as a user;
                // GetGroup passes GroupRDN instead.
                query.InitializeUniqueIdentifierQuery(_schema, uniqueDirectoryId, s => s.UserRDN);
                SearchResultEntryCollection results = ExecuteSearch(query, _schema.FieldMappings.ListUserFields().ToArray());
                return results.ToDirectoryUsers(_schema).SingleOrDefault();
            }
            catch (IdentityOperationException ex) {
                Log.Debug("LDAP Error fetching User with" + uniqueDirectoryId, ex);
                return null;
            }
        }

        /// <summary>
        /// Tries the stored unique directory id first and falls back to a user-name filter only
        /// when the connection does not use Basic auth. With Basic auth and no id match, the result
        /// is null.
        /// </summary>
        public virtual DirectoryUser GetUser(IUser user) {
            if (user == null) throw new ArgumentNullException(nameof(user));
            var authTypeIsBasic = _connection.AuthType == AuthType.Basic;

            if (!string.IsNullOrWhiteSpace(user.Info.UniqueDirectoryId)) {
                var ldapUser = GetUser(user.Info.UniqueDirectoryId);
                if (ldapUser != null) return ldapUser;
            }

            if (!authTypeIsBasic) {
                var query = CreateQuery();
                query.InitializeUserQuery(_schema);
                query.AddFilter(_schema.FieldMappings.UserName, user.UserName);
                IList<DirectoryUser> users = SearchUsers(query).ToList();
                // Exactly one match is required; with two or more, the ambiguity is logged and
                // null is returned, so no user is picked arbitrarily.
                if (users.Count == 1) return users.Single();
                if (users.Count > 1) {
                    Log.ErrorFormat("Ambiguous userName [{0}]", user.UserName);
                }
            }
            return null;
        }

        public virtual IEnumerable<DirectoryGroup> SearchGroups(DirectoryQuery query) {
            if (query == null) throw new ArgumentNullException(nameof(query));
            LdapQuery ldapQuery = query as LdapQuery;
            if (ldapQuery == null) throw new ArgumentException("query is not an LdapQuery");
            ThrowIfDisposed();
            ThrowIfNotBound();
            SearchResultEntryCollection results = ExecuteSearch(ldapQuery, _schema.FieldMappings.ListGroupFields().ToArray());
            return results.ToDirectoryGroups(_schema);
        }

        /// <summary>
        /// Mirrors GetUser(string) for groups: search failures return null instead of throwing.
        /// </summary>
        public virtual DirectoryGroup GetGroup(string uniqueDirectoryId) {
            if (string.IsNullOrEmpty(uniqueDirectoryId)) throw new ArgumentNullException(nameof(uniqueDirectoryId));
            ThrowIfDisposed();
            ThrowIfNotBound();
            try {
                var query = CreateQuery();
                query.InitializeUniqueIdentifierQuery(_schema, uniqueDirectoryId, s => s.GroupRDN);
                SearchResultEntryCollection results = ExecuteSearch(query, _schema.FieldMappings.ListGroupFields().ToArray());
                return results.ToDirectoryGroups(_schema).SingleOrDefault();
            }
            catch (IdentityOperationException ex) {
                Log.Debug("LDAP Error fetching Group with" + uniqueDirectoryId, ex);
                return null;
            }
        }



        /// <summary>
        /// Never returns null: any non-success result, missing entries or DirectoryException ends
        /// in an IdentityOperationException. The failure message includes the base and filter only
        /// when debug logging is on.
        /// </summary>
        protected SearchResultEntryCollection ExecuteSearch(LdapQuery query, params string[] fields) {
            string sentSearchText = string.Empty;
            string returnedError = null;
            Stopwatch stopwatch = new Stopwatch(); stopwatch.Start();
            SearchResultEntryCollection entries = null;
            try {
                // The base DN is resolved here, so the first relative query without a configured
                // base DN triggers the naming context lookup.
                SearchRequest request = new SearchRequest(GetAbsoluteDN(query), query.QueryString, query.SearchScope, fields);
                sentSearchText = string.Format("{0} -> {1}", request.DistinguishedName, request.Filter);
                SearchResponse response = _connection.SendRequest(request) as SearchResponse;
                if ((response != null) && (response.ResultCode == ResultCode.Success) && (response.Entries != null)) {
                    // The assignment to entries lets the finally block log the real result count;
                    // on every failure path the count is logged as 0.
                    return entries = response.Entries;
                }
                // A failed response without an error message is reported as an unknown error
                // rather than an empty reason.
                returnedError = ((response != null) && !string.IsNullOrWhiteSpace(response.ErrorMessage)) ? response.ErrorMessage : Resources.UnknownError;
            }
            catch (DirectoryException ex) {
                returnedError = ex.Message;
            }
            finally {
                stopwatch.Stop();
                Log.TraceFormat("Directory Search to {0} with query \"{1}\" for fields [{2}] executed in {3}ms with {4} results", 
                    _connection.SessionOptions.HostName, sentSearchText, fields.StringJoin(", "), stopwatch.ElapsedMilliseconds, entries?.Count ?? 0);
            }
            string err = Log.IsDebugEnabled
                             ? string.Format(Resources.DirectorySearchFailedDebug, sentSearchText, returnedError)
                             : string.Format(Resources.DirectorySearchFailed, returnedError);
            throw new IdentityOperationException(err);
        }

        /// <summary>
        /// The user is looked up through GetUser(IUser), so with Basic auth only a stored unique
        /// directory id can find them. RequiresPasswordChange is cleared only after the directory
        /// update succeeds, because the inner SetPassword throws on failure.
        /// </summary>
        public virtual void SetPassword(IUser user, string originalPassword, string newPassword) {
            DirectoryUser directoryUser = GetUser(user);
            if (directoryUser != null) {
                SetPassword(directoryUser, originalPassword, newPassword);
                user.Info.RequiresPasswordChange = false;
            }
            else {
                throw new IdentityOperationException("Failed to find user in directory");
            }

        }
        /// <summary>
        /// With an original password, the request deletes the old value and adds the new one in a
        /// single modify. Without one, it replaces the value outright. The format of both values
        /// follows the schema's PasswordSendFormat.
        /// </summary>
        public virtual void SetPassword(DirectoryUser directoryUser, string originalPassword, string newPassword) {
            ThrowIfDisposed();
            ThrowIfNotBound();
            var needToDeleteOldPw = !string.IsNullOrWhiteSpace(originalPassword);
            // Format string with one slot for the failure reason, reused by every error path
            // below.
            string error = Resources.PasswordSetFailed;

            if (string.IsNullOrWhiteSpace(_schema.PasswordField)) {
                throw new IdentityOperationException(string.Format(error, Resources.NotConfigured));
            }

            var passwEncodeAct = default(Action<string, DirectoryAttributeModification>);
            // Quoted unicode encodes the password wrapped in double quotes as UTF-16 bytes.
            if(_schema.PasswordSendFormat == DirectoryPasswordFormat.QuotedUnicode) {
                // "unicodePwd": https://msdn.microsoft.com/en-us/library/cc223248.aspx
                passwEncodeAct =
                    (pw, mod) => mod.Add(Encoding.Unicode.GetBytes($"\"{pw}\""));
            }
            else if(_schema.PasswordSendFormat == DirectoryPasswordFormat.PlainText) {
                passwEncodeAct = 
                    (pw, mod) => mod.Add(pw);
            }
            else {
                // Else it's a hashed password. The OpenLDAP server supports various 
                // LDAP password encryption schemes. We support Salted SHA-1 for now.
                passwEncodeAct =
                    (pw, mod) => {
                        // Salted SHA-1: the UTF-8 password is followed by an 8-byte random salt
                        // and hashed, and the stored value is "{SSHA}" plus Base64 of the 20-byte
                        // digest followed by the salt, 28 bytes in all.
                        Func<byte[], byte[]> digester = Pleasant.Core.Hashing.SHA1Bytes;
                        // Make a 8byte salt.
                        byte[] saltBuffer = CoreRandom.GetBytes(8);
                        byte[] toEncode = Encoding.UTF8.GetBytes(pw).Concat(saltBuffer).ToArray();
                        byte[] digesterBuffer = digester(toEncode);
                        mod.Add("{SSHA}" + Convert.ToBase64String(digesterBuffer.Concat(saltBuffer).ToArray()));
                    };

                // Each call uses fresh random salt, so a hash of the original password would not
                // match the stored value; a delete of it could not succeed, and the new value is
                // written with Replace instead.
                needToDeleteOldPw = false;
            }

            try {
                var mods = new List<DirectoryAttributeModification>();
                if (needToDeleteOldPw) {
                    DirectoryAttributeModification deletePasswordMod;
                    // The delete must carry the old value, so the server checks the original
                    // password as part of the change.
                    mods.Add(deletePasswordMod = new DirectoryAttributeModification {
                        Name = _schema.PasswordField,
                        Operation = DirectoryAttributeOperation.Delete
                    });
                    passwEncodeAct(originalPassword, deletePasswordMod);
                }
                DirectoryAttributeModification unicodePasswordMod;
                // With the delete present the new value is added, because the old value is already
                // removed in the same request; otherwise Replace overwrites whatever is stored.
                mods.Add(unicodePasswordMod = new DirectoryAttributeModification {
                    Name = _schema.PasswordField,
                    Operation = needToDeleteOldPw
                                                     ? DirectoryAttributeOperation.Add
                                                     : DirectoryAttributeOperation.Replace
                });
                passwEncodeAct(newPassword, unicodePasswordMod);

                var request = new ModifyRequest(directoryUser.DistinguishedName, mods.ToArray());
                // The control value is a BER sequence holding the integer 1; the control is sent
                // as non-critical, so a server that does not recognise it can still run the
                // modify.
                byte[] controlValue = BerConverter.Encode("{i}", 1);
                request.Controls.Add(new DirectoryControl("1.2.840.113556.1.4.2239", controlValue, false, true));

                ModifyResponse response = _connection.SendRequest(request) as ModifyResponse;
                if ((response == null) || (response.ResultCode != ResultCode.Success)) {
                    string message = string.Format(error, (response != null) && !string.IsNullOrWhiteSpace(response.ErrorMessage)
                                                               ? response.ErrorMessage
                                                               : Resources.UnknownError);
                    throw new IdentityOperationException(message);
                }
            }
            catch (DirectoryException ex) {
                Log.Error(string.Format("Directory password reset failed for {0} (HResult: 0x{1:X8})",
                    directoryUser.DistinguishedName, ex.HResult), ex);
                var lofEx = ex as DirectoryOperationException;
                if (lofEx?.Response != null && !string.IsNullOrWhiteSpace(lofEx.Response.ErrorMessage)) {
                    // Unwilling-to-perform gets an extra hint in the log, since password
                    // requirements are one reason a server refuses.
                    bool rcUnwilling = lofEx.Response.ResultCode == ResultCode.UnwillingToPerform;
                    string rcExtraMsg = rcUnwilling ? " (Possibly a failure to meet password requirements)" : "";
                    Log.Error(string.Format("Response Code: {0}{1}, Modify response details: {2}", 
                        (int)lofEx.Response.ResultCode, rcExtraMsg,
                        lofEx.Response.ErrorMessage));
                }
                string message = string.Format(error, Resources.SeeLogForDetails);
                throw new IdentityOperationException(message);
            }
        }

        /// <summary>
        /// An absolute query base is used as given. Otherwise the query base is put in front of the
        /// schema base DN, or of the root naming context when the schema has none: "ou=People" with
        /// "dc=corp,dc=local" gives "ou=People,dc=corp,dc=local". If both are blank, the result is
        /// the empty string.
        /// </summary>
        protected string GetAbsoluteDN(DirectoryQuery query) {
            if (query.AbsoluteBase) return query.Base;

            string baseDN = _schema.BaseDN;
            if (string.IsNullOrEmpty(baseDN)) {
                // Runs the discovery search once per connection; it needs the connection to be
                // bound, because GetRootNamingContext checks that.
                if (string.IsNullOrEmpty(_loadedRootNamingContext)) _loadedRootNamingContext = GetRootNamingContext();
                baseDN = _loadedRootNamingContext;
            }

            var baseParts = new List<string>(2);
            if (!string.IsNullOrWhiteSpace(query.Base)) baseParts.Add(query.Base);
            if (!string.IsNullOrWhiteSpace(baseDN)) baseParts.Add(baseDN);

            return string.Join(",", baseParts);
        }


        /// <summary>
        /// Reads the server's root DSE (empty base, base scope, match-all filter) and prefers
        /// rootDomainNamingContext, then defaultNamingContext. It uses namingContexts only when
        /// that attribute has exactly one value, and otherwise throws.
        /// </summary>
        public virtual string GetRootNamingContext() {
            ThrowIfDisposed();
            ThrowIfNotBound();
            LdapQuery query = CreateQuery();
            // Marking the empty base as absolute keeps GetAbsoluteDN from calling back into this
            // method while it is resolving a base DN.
            query.Base = "";
            query.AbsoluteBase = true;
            query.QueryString = "objectClass=*";
            query.SearchScope = SearchScope.Base;

            SearchResultEntryCollection entries = ExecuteSearch(query, "namingContexts", "rootDomainNamingContext", "defaultNamingContext");
            if ((entries != null) && (entries.Count == 1)) {
                DirectoryAttribute attrib = entries[0].Attributes["rootDomainNamingContext"];
                if (attrib != null && attrib.Count > 0) {
                    return attrib[0].ToString();
                }
                attrib = entries[0].Attributes["defaultNamingContext"];
                if (attrib != null && attrib.Count > 0) {
                    return attrib[0].ToString();
                }
                attrib = entries[0].Attributes["namingContexts"];
                if (attrib != null && attrib.Count == 1) {
                    return attrib[0].ToString();
                }
            }
            throw new IdentityOperationException(Resources.UnableToDiscoverRootNamingContext);
        }

        /// <summary>
        /// Looks the user up over a temporary connection bound with the directory's default
        /// credentials and disposes it afterwards. Returns null when the user is not found, and
        /// propagates bind or search exceptions.
        /// </summary>
        public virtual string GetBindingNameFor(IUser user) {
            if (user == null) throw new ArgumentNullException(nameof(user));
            if (user.Directory == null) throw new IdentityOperationException(Resources.UserLacksDirectory);

            using (var connection = CreateConnectionForAdmin(user)) {
                // A null credential makes Bind use the directory's configured account; a false
                // result for rejected credentials is not checked here, and the following GetUser
                // then throws for lack of a bind.
                connection.Bind(null);
                DirectoryUser ldapUser = connection.GetUser(user);
                return ldapUser == null ? null : BindingName(ldapUser.UserName, ldapUser.DistinguishedName, user.Directory);
            }
        }

        /// <summary>
        /// Builds the name from an already fetched directory user, without any connection or
        /// network call.
        /// </summary>
        public string GetBindingNameFor(IUserDirectory directory, DirectoryUser user) {
            if (directory == null) throw new ArgumentNullException(nameof(directory));
            if (user == null) throw new ArgumentNullException(nameof(user));
            return BindingName(user.UserName, user.DistinguishedName, directory);
        }

        /// <summary>
        /// Whether membership is followed through nested groups depends only on the schema's
        /// GetNestedGroups setting.
        /// </summary>
        public virtual IEnumerable<DirectoryGroup> GetGroupsForUser(DirectoryUser directoryUser) {
            if (_schema.GetNestedGroups) {
                return GetNestedGroups(directoryUser);
            }
            return GetImmediateGroups(directoryUser);
        }

        /// <summary>
        /// Unlike SearchGroups, this path has no disposed or bound check of its own; an unbound
        /// connection still fails when ExecuteSearch sends the request.
        /// </summary>
        protected virtual IEnumerable<DirectoryGroup> GetImmediateGroups(DirectoryUser directoryUser) {
            var query = CreateQuery();
            query.InitializeGroupsThatContainObjectQuery(_schema, directoryUser.DistinguishedName);
            SearchResultEntryCollection results = ExecuteSearch(query, _schema.FieldMappings.ListGroupFields().ToArray());
            return results.ToDirectoryGroups(_schema);
        }

        /// <summary>
        /// Breadth-first search: each dequeued DN is searched for the groups that contain it, and
        /// those groups are queued in turn. For user U in group A, where A is in B, the searches
        /// run for U, then A, then B, and return [A, B].
        /// </summary>
        protected virtual IEnumerable<DirectoryGroup> GetNestedGroups(DirectoryUser directoryUser) {
            var groupList = new List<DirectoryGroup>();
            var queue = new Queue<string>();
            queue.Enqueue(directoryUser.DistinguishedName);
            var query = CreateQuery();
            while (queue.Any()) {
                query.InitializeGroupsThatContainObjectQuery(_schema, queue.Dequeue());
                var searchResults = ExecuteSearch(query, _schema.FieldMappings.ListGroupFields().ToArray());
                var directoryGroups = searchResults.ToDirectoryGroups(_schema);
                // Groups already collected are dropped by unique directory id, so a membership
                // cycle adds nothing new, the queue empties and the loop stops.
                var newGroups = directoryGroups.Except(groupList, new DirectoryGroup.UniqueDirectoryIdComparer())
                                 .ToList();
                newGroups.ForEach(a => queue.Enqueue(a.DistinguishedName));
                groupList.AddRange(newGroups);
            }
            return groupList;
        }

        /// <summary>
        /// The users that the group's member attribute names, the inverse of GetImmediateGroups. A member
        /// that is no user of this schema (a nested group) or can't be read is left out.
        /// </summary>
        public virtual IEnumerable<DirectoryUser> GetUsersForGroup(DirectoryGroup directoryGroup) {
            if (directoryGroup == null) throw new ArgumentNullException(nameof(directoryGroup));
            ThrowIfDisposed();
            ThrowIfNotBound();
            var query = CreateQuery();
            query.InitializeGroupQuery(_schema);
            // Base scope on the group's own DN reads just that entry's member attribute instead of
            // searching below it.
            query.Base = directoryGroup.DistinguishedName;
            query.AbsoluteBase = true;
            query.SearchScope = SearchScope.Base;
            var members = ExecuteSearch(query, "member").Cast<SearchResultEntry>()
                .SelectMany(x => x.Attributes["member"]?.GetValues(typeof(string)).Cast<string>() ?? Enumerable.Empty<string>()).ToList();
            var users = new List<DirectoryUser>();
            foreach (var member in members) {
                // One query object is reused for every member, so it is reinitialized each time,
                // and its base is set afterwards to point at that member's DN.
                query.InitializeUserQuery(_schema);
                query.Base = member;
                query.AbsoluteBase = true;
                try {
                    // The user filter makes the search find nothing when the member is not a user
                    // of this schema, so such members add no users.
                    users.AddRange(ExecuteSearch(query, _schema.FieldMappings.ListUserFields().ToArray()).ToDirectoryUsers(_schema));
                }
                catch (IdentityOperationException ex) {
                    Log.Debug("LDAP Error fetching group member " + member, ex);
                }
            }
            return users;
        }



        /// <summary>
        /// Negotiate uses the plain user name and Kerberos uses name@alias ("user1" with alias
        /// "CORP" gives "user1@CORP"). Every other auth type, Basic included, binds with the
        /// distinguished name.
        /// </summary>
        protected static string BindingName(string userName, string distinguishedName, IUserDirectory directory) {
            if (directory.AuthType == DirectoryAuthType.Negotiate) {
                return userName;
            }
            else if (directory.AuthType == DirectoryAuthType.Kerberos) {
                return string.Format("{0}@{1}", userName, directory.Alias);
            } else {
                return distinguishedName;
            }
        }

        protected void ThrowIfDisposed() {
            if (_isDisposed) throw new ObjectDisposedException(GetType().FullName);
        }

        /// <summary>
        /// Every directory read and write requires a prior successful Bind, because AutoBind is
        /// turned off when the connection is built.
        /// </summary>
        protected void ThrowIfNotBound() {
            if (!_isBound) throw new IdentityOperationException(Resources.DirectoryCannotCompleteBound);
        }
    }
}
