#region usings

using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Pleasant.Core;
using BeltaTor.Model;
using Pleasant.Logging;

#endregion

namespace BeltaTor.DirectoryServices.Ldap
{
	/// <summary>
	/// Builds an unbound LDAP v3 connection for one directory; the caller must call Bind on the
	/// returned wrapper before any search or modify.
	/// </summary>
	public class LdapConnectionFactory : IDirectoryConnectionFactory
	{
		public IDirectoryConnection Create(IUserDirectory directory, IIdentityConfiguration configuration)
		{
			if (directory == null) throw new ArgumentNullException("directory");
			if (configuration == null) throw new ArgumentNullException("configuration");
			if (configuration.DirectorySupportStatus == FeatureOperationSupport.Disabled) 
				throw new IdentityOperationException("Directory operations have been disabled.");

			if (string.IsNullOrEmpty(directory.Host)) 
				throw new IdentityOperationException(string.Format("Directory configuration for {0} is invalid: No host provided.", directory.Name));

			LdapConnection connection = null;
			try
			{
				// Non-connectionless TCP endpoint; the two false flags mean the host is not
				// treated as a fully qualified DNS name and no UDP is used.
				var id = new LdapDirectoryIdentifier(directory.Host, directory.Port, false, false);
				var credential = !string.IsNullOrEmpty(directory.Username)
					? new NetworkCredential(directory.Username, directory.Password)
					: null;
				// If anything below throws, the catch disposes this connection so a
				// half-configured socket is not leaked.
				connection = new LdapConnection(id);
				switch (directory.AuthType)
				{
					case DirectoryAuthType.Negotiate:
						connection.AuthType = AuthType.Negotiate;
						// Sealing is only forced when not using SSL; with SSL the transport
						// already encrypts the session.
						if (!directory.UseSSL)
						{
							//NOTE: The following line was researched with LDAP Connections - they are required to
							//		enable Sealing before any modifications can be made to entities.
							//		This behaviour is not supported by Kerberos but is by Negotiate
							connection.SessionOptions.Sealing = true;
						}
						break;
					case DirectoryAuthType.Kerberos:
						connection.AuthType = AuthType.Kerberos;
						//NOTE: The following line was researched with LDAP Connections - they are required to
						//		enable Sealing before any modifications can be made to entities.
						//		This behaviour is not supported by Kerberos but is by Negotiate
						if (!directory.UseSSL)
							connection.SessionOptions.Sealing = true;
						break;
					case DirectoryAuthType.Basic:
						connection.AuthType = AuthType.Basic;
						break;
					default:
						// Any auth type not listed here is rejected before the connection is
						// handed out.
						throw new DirectoryOperationException("Authorization type not supported " + directory.AuthType);
				}
				connection.SessionOptions.ProtocolVersion = 3;
				// AutoBind is off so no request can silently bind with process credentials; the
				// wrapper's own bind state gates every operation.
				connection.AutoBind = false;
				if (directory.UseSSL)
				{
					connection.SessionOptions.SecureSocketLayer = true;
					// Derived factories may supply a certificate check; null leaves the platform's
					// default validation in place.
					var callback = CustomVerifyServerCertificateCallback();
					if (callback != null)
						connection.SessionOptions.VerifyServerCertificate = callback;
				}
				var schema = directory.GetSchema<DirectorySchema>();
				return new LdapConnectionWrapper(connection, schema, credential, directory.AllowDefaultCredentials);
			}
			catch
			{
				if (connection != null) connection.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Override point for SSL certificate validation; returning null keeps default
		/// verification.
		/// </summary>
		protected virtual VerifyServerCertificateCallback CustomVerifyServerCertificateCallback()
		{
			return null;
		}

		/// <summary>
		/// Owns the LdapConnection: Dispose closes it, and a wrapper can be bound once only.
		/// </summary>
		class LdapConnectionWrapper : IDirectoryConnection
		{
			static readonly ILog Log = LogManager.GetCurrentClassLogger();

			private readonly LdapConnection _connection;
			private readonly DirectorySchema _schema;
			private readonly NetworkCredential _defaultCredentials;
			private readonly bool _allowAnonymous;

			private bool _isBound;
			private bool _isDisposed;
			private string _loadedRootNamingContext;

			public LdapConnectionWrapper(LdapConnection connection, DirectorySchema schema, NetworkCredential defaultCredentials, bool allowAnonymous)
			{
				_connection = connection;
				_schema = schema;
				_defaultCredentials = defaultCredentials;
				_allowAnonymous = allowAnonymous;
			}

			public void Dispose()
			{
				if (_isDisposed) return;
				_connection.Dispose();
				_isDisposed = true;
			}

			/// <summary>
			/// Returns false only for LDAP result 49 (bad credentials); every other bind failure is
			/// raised as IdentityOperationException.
			/// </summary>
			public bool Bind(DirectoryCredentials credentials)
			{
				ThrowIfDisposed();
				if (_isBound)
					throw new IdentityOperationException("Cannot complete Directory operation: unable to re-bind a connection.");

				// A simple bind with a user name but no password would be accepted as an
				// unauthenticated bind, so it is treated as bad credentials.
				if (_connection.AuthType == AuthType.Basic && credentials != null && !string.IsNullOrEmpty(credentials.UserName) && string.IsNullOrEmpty(credentials.Password))
					return false;
				// A null request or empty user name falls back to the directory's configured
				// service credentials.
				var cr = credentials == null || string.IsNullOrEmpty(credentials.UserName)
				         	? _defaultCredentials
							: new NetworkCredential(credentials.UserName, credentials.Password);
				// Without AllowDefaultCredentials, a bind with no user name is refused rather than
				// becoming an anonymous or process-identity bind.
				if (!_allowAnonymous && (cr == null || string.IsNullOrEmpty(cr.UserName)))
					throw new IdentityOperationException("Cannot complete Directory operation: bind with anonymous or system credentials not allowed.");
				
				// An empty NetworkCredential is passed instead of null so the bind still carries
				// an explicit credential.
				cr = cr ?? new NetworkCredential();
				try
				{
					// Bind will fail the caller will not have access to the Directory (InsufficientAccessRightsException)
					_connection.Bind(cr);
				}
				catch (LdapException dex)
				{
					//NOTE: This exception relates to a failed BIND.
					if (dex.ErrorCode == 49)
					{
						Log.TraceFormat("LDAP Bind Failed: Bad username/password [{0} --> {1}]", _connection.SessionOptions.HostName, cr.UserName);
						return false;
					}
					var message = string.Format("Cannot complete Directory operation: Bind Failed [{0}]", dex.ServerErrorMessage ?? dex.Message);
					throw new IdentityOperationException(message, dex);
				}
				catch (DirectoryException dex)
				{
					//NOTE: This exception relates to a failed BIND.
					var message = string.Format("Cannot complete Directory operation: Bind Failed [{0}]", dex.Message);
					throw new IdentityOperationException(message, dex);
				}
				// Only reached after a successful bind; a failed bind leaves the wrapper unbound
				// and unusable.
				_isBound = true;
				return true;
			}

			public IEnumerable<DirectoryUser> SearchUsers(DirectoryQuery query)
			{
				if (query == null) throw new ArgumentNullException("query");
				ThrowIfDisposed();
				ThrowIfNotBound();
				var fields = _schema.FieldMappings.ListUserFields().ToArray();
				var result = ExecuteSearch(query, SearchScope.Subtree, fields);
				return result.ToDirectoryUsers(_schema);
			}

			public DirectoryUser GetUser(string distinguishedName)
			{
				// Lookup by DN uses a Base-scope search, so at most one entry comes back; search
				// errors yield null instead of throwing.
				if (string.IsNullOrEmpty(distinguishedName)) throw new ArgumentNullException("distinguishedName");
				ThrowIfDisposed();
				ThrowIfNotBound();
				try
				{
					var query = new DirectoryQuery { BaseDN = distinguishedName, AbsoluteBaseDN = true };
					var fields = _schema.FieldMappings.ListUserFields().ToArray();
					var result = ExecuteSearch(query, SearchScope.Base, fields);
					return result.ToDirectoryUsers(_schema).SingleOrDefault();
				}
				catch (IdentityOperationException iex)
				{
					Log.Debug("LDAP Error fetching " + distinguishedName, iex);
					return null;
				}
			}

			public DirectoryUser GetUser(IUser user)
			{
				if (user == null) throw new ArgumentNullException("user");

				var basicAuth = _connection.AuthType == AuthType.Basic;

				// The stored DN is tried first; a stale DN that no longer resolves falls through
				// to the user-name search.
				if (!string.IsNullOrWhiteSpace(user.Info.DistinguishedName))
				{
					var directoryUser = GetUser(user.Info.DistinguishedName);
					if (directoryUser != null)
					{
						// do a double-check to see if the username is valid - this will ensure that username overrides don't work
						if (!string.Equals(directoryUser.UserName, user.UserName, StringComparison.InvariantCultureIgnoreCase))
						{
							Log.ErrorFormat("Expected userName [{0}], found [{1}]", user.UserName, directoryUser.UserName);
							return null;
						}
						return directoryUser;
					}
				}

				// Querying is difficult with Basic Authentication (this restricts the user to a single domain),so we try to execute the search only if there is a chance of a
				// positive result
				if (!basicAuth)
				{
					var query = new DirectoryQuery();
					query.Filters.Add(_schema.FieldMappings.UserName, user.UserName);

					// Search might return multiple results - need to narrow down using distinguished name (when not using Basic Authentication)
					var results = SearchUsers(query).ToList();
					// Zero or several matches both return null; several are logged as ambiguous.
					if (results.Count == 1) return results.Single();
					if (results.Count > 1) Log.ErrorFormat("Ambiguous userName [{0}]", user.UserName);
				}
				return null;
			}

			public IEnumerable<DirectoryGroup> SearchGroups(DirectoryQuery query)
			{
				if (query == null) throw new ArgumentNullException("query");
				ThrowIfDisposed();
				ThrowIfNotBound();
				var result = ExecuteSearch(query, SearchScope.Subtree, _schema.FieldMappings.GroupName);
				return result.ToDirectoryGroups(_schema);
			}

			public DirectoryGroup GetGroup(string distinguishedName)
			{
				if (string.IsNullOrEmpty(distinguishedName)) throw new ArgumentNullException("distinguishedName");
				ThrowIfDisposed();
				ThrowIfNotBound();
				try
				{
					var query = new DirectoryQuery { BaseDN = distinguishedName, AbsoluteBaseDN = true };
					var result = ExecuteSearch(query, SearchScope.Base, _schema.FieldMappings.GroupName);
					return result.ToDirectoryGroups(_schema).SingleOrDefault();
				}
				catch (IdentityOperationException iex)
				{
					Log.Debug("LDAP Error fetching " + distinguishedName, iex);
					return null;
				}
			}

			/// <summary>
			/// Only a Success result with entries is returned; null responses and other result
			/// codes become IdentityOperationException.
			/// </summary>
			private SearchResultEntryCollection ExecuteSearch(DirectoryQuery query, SearchScope scope, params string[] fields)
			{
				try
				{
					var request = new SearchRequest(GetAbsoluteDN(query), query.QueryString, scope, fields);
					var response = _connection.SendRequest(request) as SearchResponse;
					if (response != null && response.ResultCode == ResultCode.Success && response.Entries != null)
						return response.Entries;

					var message = string.Format("Directory search failed: {0}", response == null || string.IsNullOrWhiteSpace(response.ErrorMessage)
						? "Unknown Error"
						: response.ErrorMessage);
					throw new IdentityOperationException(message);
				}
				catch (DirectoryException dex)
				{
					var message = string.Format("Directory search failed: {0}", dex.Message);
					// The inner DirectoryException is not attached, so only its message survives.
					throw new IdentityOperationException(message);
				}
			}
			
			public void SetPassword(string distinguishedName, string originalPassword, string newPassword)
			{
				ThrowIfDisposed();
				ThrowIfNotBound();
				// Password changes need a configured password attribute on the schema.
				if (string.IsNullOrWhiteSpace(_schema.PasswordField))
					throw new IdentityOperationException(string.Format("Password set failed: {0}", "Not configured"));

				// https://msdn.microsoft.com/en-us/library/windows/desktop/aa746398.aspx LDAP password rules - require SEAL connection
				try
				{
					var modified = new List<DirectoryAttributeModification>();
					// An original password turns this into a change (Delete old + Add new);
					// without one it is an administrative Replace.
					var sendOriginal = !string.IsNullOrWhiteSpace(originalPassword);

					Action<string, DirectoryAttributeModification> add;
					// The password format of the newPassword variable is controlled by different methods depending on the Directory feature.
					if (_schema.PasswordSendFormat == DirectoryPasswordFormat.ActiveDirectory)
					{
						// Active Directory expects the password wrapped in double quotes and
						// encoded as UTF-16LE, e.g. secret becomes the bytes of "secret" in
						// quotes.
						add = (pw, mod) => mod.Add(Encoding.Unicode.GetBytes(string.Format("\"{0}\"", pw)));
					}
					else if (_schema.PasswordSendFormat == DirectoryPasswordFormat.PlainText)
					{
						add = (pw, mod) => mod.Add(pw);
					}
					else
					{
						// Any other format sends an SSHA value: base64 of SHA1(password bytes + 8
						// random salt bytes) followed by the same salt, prefixed with {SSHA}.
						add = (pw, mod) =>
						      {
								  Func<byte[], byte[]> sha1 = Hashing.SHA1Bytes;
							      var salt = CoreRandom.GetBytes(8);
						          var hash = sha1(Encoding.UTF8.GetBytes(pw).Concat(salt).ToArray());
								  var sshaPassword = hash.Concat(salt).ToArray();
						          mod.Add("{SSHA}" + Convert.ToBase64String(sshaPassword));
						      };
						// A freshly salted hash of the old password would never match the stored
						// one, so the change path is disabled.
						sendOriginal = false; // Salted password - cannot send the original password
					}

					// for some reason Delete + Add doesn't work - delete key and set operation help it work
					if (sendOriginal)
					{
						var del = new DirectoryAttributeModification
						          {
							          Name = _schema.PasswordField,
										//Delete operation allows a password change (PasswordSendFormat.ActiveDirectory) when using NetWeaver Directory Server
							          Operation = DirectoryAttributeOperation.Delete
						          };
						add(originalPassword, del);
						modified.Add(del);
					}
					var rep = new DirectoryAttributeModification
					          {
						          Name = _schema.PasswordField, 
								  //Replace operation allows a password set when using NetWeaver Directory Server
						          Operation = sendOriginal ? DirectoryAttributeOperation.Add : DirectoryAttributeOperation.Replace
					          };
					add(newPassword, rep);
					modified.Add(rep);
					var request = new ModifyRequest(distinguishedName, modified.ToArray());
					// BER-encodes a single integer 1 as the control value.
					var permissiveModifyValue = BerConverter.Encode("{i}", 1);
					// Allow Permissive modify (required for password changes via OpenLDAP) - http://support.microsoft.com/kb/935834
					request.Controls.Add(new DirectoryControl("1.2.840.113556.1.4.2239", permissiveModifyValue, false, true));
					
					var response = _connection.SendRequest(request) as ModifyResponse;
					if (response == null || response.ResultCode != ResultCode.Success)
					{
						var message = string.Format("Password set failed: {0}", response == null || string.IsNullOrWhiteSpace(response.ErrorMessage)
							? "Unknown Error"
							: response.ErrorMessage);
						throw new IdentityOperationException(message);						
					}
				}
				catch (DirectoryException dex)
				{
					// Detailed server text goes only to the log; the caller gets a generic
					// message.
					Log.Error(string.Format("Directory password reset failed for {0}", distinguishedName), dex);
					var opex = dex as DirectoryOperationException;
					if (opex != null && opex.Response != null && !string.IsNullOrWhiteSpace(opex.Response.ErrorMessage))
						Log.Error(string.Format("Modify response details: {0}", opex.Response.ErrorMessage));

					var message = string.Format("Password set failed: {0}", "see log for details");
					throw new IdentityOperationException(message);
				}
			}

			/// <summary>
			/// This method takes a query that might contain a partial Base DN and returns the absolute Base DN
			/// </summary>
			private string GetAbsoluteDN(DirectoryQuery query)
			{
				// DN is fully qualified
				if (query.AbsoluteBaseDN) return query.BaseDN;
				// DN is unqualified - need to locate the root naming context and append to it
				var defaultDN = _schema.BaseDN;
				// With no configured BaseDN the root naming context is discovered once and cached
				// for this connection.
				if (string.IsNullOrEmpty(defaultDN))
				{
					// locate the context
					if (string.IsNullOrEmpty(_loadedRootNamingContext)) _loadedRootNamingContext = GetRootNamingContext();
					defaultDN = _loadedRootNamingContext;
				}
				var components = new List<string>(2);
				if (!string.IsNullOrWhiteSpace(query.BaseDN)) components.Add(query.BaseDN);
				if (!string.IsNullOrWhiteSpace(defaultDN)) components.Add(defaultDN);
				// Relative and default DNs are joined with a comma, e.g. "ou=Staff" and
				// "dc=corp,dc=local" give "ou=Staff,dc=corp,dc=local"; either part may be absent.
				return string.Join(",", components);
			}
			
			/// <summary>
			/// For 'full' providers (that is to say, those that are not using Basic Authentication), we can attempt to discover the naming context 
			/// attributes, so that all queries can be either simplified or restricted (the schema is probably still required where Root is provided)
			/// </summary>
			public string GetRootNamingContext()
			{
				ThrowIfDisposed();
				ThrowIfNotBound();
				var query = new DirectoryQuery
				            {
					            BaseDN = "",
					            AbsoluteBaseDN = true,
					            QueryString = "objectClass=*"
				            };
				// Reads the RootDSE (empty base DN, Base scope).
				var attrs = new[] {"namingContexts", "rootDomainNamingContext", "defaultNamingContext"};
				var entries = ExecuteSearch(query, SearchScope.Base, attrs);
				// Preference order is rootDomainNamingContext, then defaultNamingContext, then
				// namingContexts only when it has exactly one value.
				if (entries != null && entries.Count == 1)
				{
					DirectoryAttribute attribute = entries[0].Attributes["rootDomainNamingContext"];
					if (attribute != null && attribute.Count > 0)
						return attribute[0].ToString();

					attribute = entries[0].Attributes["defaultNamingContext"];
					if (attribute != null && attribute.Count > 0)
						return attribute[0].ToString();

					attribute = entries[0].Attributes["namingContexts"];
					if (attribute != null && attribute.Count == 1)
						return attribute[0].ToString();
				}
				throw new IdentityOperationException("Unable to discover the Root Naming Context. Please supply a Base DN manually.");
			}

			public string GetBindingNameFor(IUser user)
			{
				if (user == null) throw new ArgumentNullException("user");
				var directory = user.Directory;
				if (directory == null)
					throw new IdentityOperationException("User does not have a Directory.");

				return BindingName(user.UserName, user.Info.DistinguishedName, directory);
			}

			public string GetBindingNameFor(IUserDirectory directory, DirectoryUser user)
			{
				if (directory == null) throw new ArgumentNullException("directory");
				if (user == null) throw new ArgumentNullException("user");

				return BindingName(user.UserName, user.DistinguishedName, directory);
			}

			/// <summary>
			/// This is needed so that simple Basic Authentication users can continue to use the web API library - it is not the responsibility of this library
			/// to control authentication.
			/// </summary>
			private static string BindingName(string userName, string distinguishedName, IUserDirectory directory)
			{
				// The binding name format follows the auth type; Kerberos appends the directory
				// Alias as realm.
				if (directory.AuthType == DirectoryAuthType.Negotiate)
					return userName; // negotiate DOMAIN\userName when making a request
				if (directory.AuthType == DirectoryAuthType.Kerberos)
					return string.Format("{0}@{1}", userName, directory.Alias); // kerberos is userName@DOMAIN when making a request
				// Basic or Anonymous are distinguishedName when making a request
				return distinguishedName;
			}

			private void ThrowIfDisposed()
			{
				if (_isDisposed) throw new ObjectDisposedException(GetType().FullName);
			}

			private void ThrowIfNotBound()
			{
				if (!_isBound) throw new IdentityOperationException("Cannot complete Directory operation: binding failed.");
			}
		}
	}
}
