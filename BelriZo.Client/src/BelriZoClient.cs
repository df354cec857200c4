/*
 * Wraps a credential server's REST API: each public operation opens a fresh BelriZoWebClient,
 * assigns the shared JSON headers, sets the Authorization header to the raw token from
 * GetAccessToken, then sends or fetches JSON and deserializes the reply. GetAccessToken posts a
 * password grant to the token endpoint and caches the result in static fields, so every instance
 * in the process shares one token until it expires or ClearToken runs. The cache is reused only
 * when the endpoint and username match the stored owner. Constructing an instance installs a
 * process-wide certificate validation callback through the nested validator class and sets the
 * allowed TLS protocols. Two-factor values set on the properties go out with the next token
 * request, and a server demand for them surfaces as BelriZoTwoFactorException.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using Newtonsoft.Json;
using BelriZo.Client.ServiceModels;

namespace BelriZo.Client
{
    public class BelriZoClient : IDisposable
    {
        /// <summary>
        /// Request header carrying the one-time code; CheckTwoFactor reads the same header name
        /// from an error response to learn that a second factor is required.
        /// </summary>
        private static readonly string TwoFactorHeader = "X-Pleasant-OTP";
        /// <summary>
        /// Header naming the two-factor provider, sent along with the code and read back from a
        /// refusal.
        /// </summary>
        private static readonly string TwoFactorProviderHeader = "X-Pleasant-OTP-Provider";

        /// <summary>
        /// Base URL with trailing slashes trimmed, so the paths each operation appends start with a
        /// single slash.
        /// </summary>
        private readonly string _serviceEndpoint;
        /// <summary>
        /// Kept exactly as given; used as the POST target for the password grant and as part of the
        /// cache owner key.
        /// </summary>
        private readonly string _tokenEndpoint;

        private readonly string _username;
        /// <summary>
        /// Private copy of the caller's password, decoded to plain text only while the token
        /// request body is built.
        /// </summary>
        private readonly SecureString _password;

        /// <summary>
        /// Filled by CheckTwoFactor from the server's reply when it demands a second factor; sent
        /// only when both it and TwoFactorToken are non-blank.
        /// </summary>
        public string TwoFactorProvider { get; set; }
        /// <summary>
        /// One-time code the caller supplies after a two-factor refusal; it stays set and is sent
        /// on every later token request.
        /// </summary>
        public string TwoFactorToken { get; set; }

        // Store the token locally for webgarden
        private static DateTimeOffset _tokenExpiry;

        /// <summary>
        /// Cached access token, static and therefore shared by every client in the process; read it
        /// through Token so that expiry is checked.
        /// </summary>
        private static string _token;

        /// <summary>
        /// Token endpoint and username joined by a newline, recording whom _token belongs to;
        /// GetAccessToken reuses the cache only on an exact match.
        /// </summary>
        private static string _tokenOwner;

        /// <summary>
        /// Returns the cached token while the current time is before _tokenExpiry; after that it
        /// clears the cache and returns null, so callers make one null check for both a missing and
        /// a stale token.
        /// </summary>
        private static string Token
        {
            get
            {
                if (DateTimeOffset.Now < _tokenExpiry)
                {
                    return _token;
                }

                ClearToken();
                return null;
            }
            set { _token = value; }
        }

        /// <summary>
        /// Discards the cached token for all instances by nulling it and moving the expiry to now,
        /// so the next service call fetches a fresh token. _tokenOwner is left as is, which has no
        /// effect because the owner is only compared when a non-null token exists.
        /// </summary>
        public static void ClearToken()
        {
            Token = null;
            _tokenExpiry = DateTimeOffset.Now;
        }

        /// <summary>
        /// Installs the certificate validators globally before anything else, so they are in effect
        /// for the first request; the SSL validator defaults to NullSslValidator. A null
        /// serviceEndpoint or password makes the constructor throw when it trims or copies them.
        /// </summary>
        public BelriZoClient(
            string tokenEndpoint,
            string serviceEndpoint,
            string username,
            SecureString password,
            UntrustedCertificateQuery validator,
            SslPolicyErrorsQuery sslValidator = null)
        {
            sslValidator = sslValidator ?? NullSslValidator;

            BelriZoClientTransportCertificateValidator.EnableValidator(validator, sslValidator);

            _serviceEndpoint = serviceEndpoint.TrimEnd('/');
            _tokenEndpoint = tokenEndpoint;

            // Defaults that every service call assigns as its web client's headers before adding
            // Authorization.
            _headers[HttpRequestHeader.Accept] = "application/json; charset=utf-8";
            _headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";

            _username = username;
            // SecureString.Copy gives an independent instance, so later changes to or disposal of
            // the caller's password leave this one intact.
            _password = password.Copy();

            try
            {
                // Process-wide setting that enables TLS 1.0, 1.1 and 1.2 for every
                // ServicePointManager connection, not just this client's.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            catch (NotSupportedException)
            {
                // .NET 4.0 does not support TLS 1.2. If you're using .NET 4.0, you should 
                // consider upgrading to .NET 4.5+ for improved security features.
            }
        }

        /// <summary>
        /// Default SSL check: it masks out RemoteCertificateChainErrors and accepts only when no
        /// other error remains. For example, a chain error alone passes and is left to the issuer
        /// check in the callback, while a name mismatch fails whether or not chain errors come with
        /// it.
        /// </summary>
        private static bool NullSslValidator(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return (errors & ~System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Asked when the server certificate fails X509Certificate2.Verify; returning true accepts
        /// the certificate and adds it to the current user's store, and false rejects the
        /// connection.
        /// </summary>
        public delegate bool UntrustedCertificateQuery();

        /// <summary>
        /// Same shape as the framework's certificate validation callback; returning false makes the
        /// installed callback throw with a list of the policy errors.
        /// </summary>
        public delegate bool SslPolicyErrorsQuery(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors errors);

        /// <summary>
        /// Turns a SecureString into an ordinary managed string through an unmanaged BSTR, which
        /// the finally block zeroes and frees once the string has been copied out.
        /// </summary>
        public static string DecodeSecureString(SecureString s)
        {
            if (s == null) throw new ArgumentNullException("s");

            var ptr = IntPtr.Zero;
            try
            {
                ptr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(s);
                return System.Runtime.InteropServices.Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(ptr);
            }
        }

        /// <summary>
        /// Keeps the two query delegates in static fields and installs one ServicePointManager
        /// callback that consults them, so the validators of the most recently constructed client
        /// apply to every HTTPS connection in the process.
        /// </summary>
        public class BelriZoClientTransportCertificateValidator
        {
            private static UntrustedCertificateQuery _validator;
            private static SslPolicyErrorsQuery _sslValidator;

            public static void EnableValidator(UntrustedCertificateQuery validator, SslPolicyErrorsQuery sslValidator)
            {
                _validator = validator;
                _sslValidator = sslValidator;

                // Each server certificate passes two gates in order: the SSL policy check first,
                // then chain verification through X509Certificate2.Verify, which consults
                // _validator only when verification fails. A rejection at either gate throws
                // instead of returning false.
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
                {
                    if (!_sslValidator(sender, certificate, chain, sslPolicyErrors))
                    {
                        throw new Exception("Unaccepted SSL policy errors: " + SslPolicyErrorString(sslPolicyErrors));
                    }

                    var cert = new X509Certificate2(certificate);
                    if (!cert.Verify())
                    {
                        if (!_validator())
                        {
                            throw new SecurityTokenValidationException("Certificate was not issued by a trusted issuer.");
                        }

                        // store it!
                        X509Store store;
                        // On Windows XP an accepted certificate goes into the current user's Root
                        // store, elsewhere into TrustedPeople; the store is opened read-write for
                        // the add and closed afterwards.
                        if (IsWinXp())
                        {
                            store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
                        }
                        else
                        {
                            store = new X509Store(StoreName.TrustedPeople, StoreLocation.CurrentUser);
                        }

                        store.Open(OpenFlags.ReadWrite);
                        store.Add(cert);
                        store.Close();
                    }
                    return true;
                };
            }

            /// <summary>
            /// Builds a comma-separated list of the set flags in a fixed order. For example, chain
            /// errors plus a name mismatch give "remote certificate chain errors, remote
            /// certificate name mismatch"; with no flags set the result is an empty string.
            /// </summary>
            private static string SslPolicyErrorString(System.Net.Security.SslPolicyErrors errors)
            {
                var sErrors = new List<string>();
                if (errors.HasFlag(System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors))
                {
                    sErrors.Add("remote certificate chain errors");
                }
                if (errors.HasFlag(System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch))
                {
                    sErrors.Add("remote certificate name mismatch");
                }
                if (errors.HasFlag(System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable))
                {
                    sErrors.Add("remote certificate not available");
                }
                return String.Join(", ", sErrors);
            }

            /// <summary>
            /// True only for Windows NT version 5.1, which is Windows XP.
            /// </summary>
            private static bool IsWinXp()
            {
                var env = Environment.OSVersion;
                return env.Platform == PlatformID.Win32NT &&
                    env.Version.Major == 5 && env.Version.Minor == 1;
            }
        }

        private WebHeaderCollection _headers = new WebHeaderCollection();

        /// <summary>
        /// Returns the cached token when it is unexpired and belongs to this endpoint and username.
        /// Otherwise it posts a form-encoded password grant, caches access_token with an expiry of
        /// now plus expires_in seconds, and returns it.
        /// </summary>
        private string GetAccessToken()
        {
            const string acceptTypeClause = "grant_type=password";
            const string userNameClause = "username={0}";
            const string passwordClause = "password={1}";

            const string clauseSeparator = "&";

            // The owner check keeps a token that another client fetched for a different server or
            // user from being reused through the shared static cache.
            if (Token != null && _tokenOwner == _tokenEndpoint + "\n" + _username)
            {
                return Token;
            }

            using (var wc = new BelriZoWebClient())
            {
                // The token request uses a fresh web client with its own headers, so the JSON
                // defaults in _headers do not apply; setting the form type here also keeps
                // UploadString from defaulting to JSON.
                wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                if (!String.IsNullOrWhiteSpace(TwoFactorToken) && !String.IsNullOrWhiteSpace(TwoFactorProvider))
                {
                    wc.Headers[TwoFactorHeader] = TwoFactorToken;
                    wc.Headers[TwoFactorProviderHeader] = TwoFactorProvider;
                }
                // {0} and {1} receive the URL-encoded username and password. For example, user
                // "ann" with password "a&b c" gives
                // grant_type=password&username=ann&password=a%26b+c, so separators inside the
                // password cannot split the form.
                var requestData = String.Format(
                    acceptTypeClause + clauseSeparator +
                    userNameClause + clauseSeparator +
                    passwordClause,
                    HttpUtility.UrlEncode(_username),
                    HttpUtility.UrlEncode(DecodeSecureString(_password)));

                string result;
                try
                {
                    result = wc.UploadString(_tokenEndpoint, "POST", requestData);
                }
                catch (WebException ex)
                {
                    // The inner exception is the original WebException that
                    // BelriZoWebClient.UploadString wrapped, and its response carries the
                    // two-factor headers. CheckTwoFactor throws BelriZoTwoFactorException when
                    // they demand a code; any other web failure becomes BelriZoAuthException.
                    // UnableToConnectException is not a WebException, so it passes through this
                    // catch.
                    CheckTwoFactor(ex.InnerException);
                    throw new BelriZoAuthException(ex.Message, ex);
                }
                // A reply without access_token, or with an empty one, is refused. expires_in is
                // read as a string and parsed as seconds; for example, 3600 sets the expiry one
                // hour from now.
                var tokenResult = JsonConvert.DeserializeObject<Dictionary<string, string>>(result);

                if (!tokenResult.ContainsKey("access_token") || string.IsNullOrEmpty(tokenResult["access_token"]))
                {
                    throw new BelriZoAuthException("Failed to receive access token from authorization server.");
                }

                Token = tokenResult["access_token"];
                _tokenOwner = _tokenEndpoint + "\n" + _username;
                _tokenExpiry = DateTimeOffset.Now.AddSeconds(Double.Parse(tokenResult["expires_in"]));

                return tokenResult["access_token"];
            }
        }

        /// <summary>
        /// Inspects the failed response's headers, and only the exact value "required" in the code
        /// header counts as a demand. In that case it stores the advertised provider, or an empty
        /// string if none is given, and throws BelriZoTwoFactorException. Any other exception type,
        /// a missing response or absent headers make it return quietly, so the caller raises its
        /// own error.
        /// </summary>
        private void CheckTwoFactor(Exception ex)
        {
            var webEx = ex as WebException;
            if (webEx == null || webEx.Response == null || webEx.Response.Headers == null) return;

            var isRequired = webEx.Response.Headers.Get(TwoFactorHeader);
            var provider = webEx.Response.Headers.Get(TwoFactorProviderHeader);

            if (!String.IsNullOrEmpty(isRequired) && isRequired.Equals("required"))
            {
                TwoFactorProvider = provider ?? "";
                throw new BelriZoTwoFactorException(string.Format("Two-Factor Authentication is required by this user."));
            }
        }


        /// <summary>
        /// Posts the optional usage comment and returns the Guid-to-string map the server sends; a
        /// null comment is serialized as a JSON null Comment.
        /// </summary>
        public Dictionary<Guid, string> OfflineSync(string usageComment = null)
        {
            using (var webClient = new BelriZoWebClient())
            {
                // Every service call follows the same order: assign the shared headers, then set
                // Authorization from GetAccessToken. That step may itself make a token request, or
                // throw an auth or two-factor exception before the service is contacted.
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var data = new SUsageComment() { Comment = usageComment };
                var jsonString = JsonConvert.SerializeObject(data);

                var result = webClient.UploadString(_serviceEndpoint + "/credential/sync", "POST", jsonString);
                return JsonConvert.DeserializeObject<Dictionary<Guid, string>>(result);
            }
        }

        /// <summary>
        /// The password endpoint is called with POST so the usage comment can travel in the body;
        /// the reply is a JSON string literal, unwrapped here into plain text.
        /// </summary>
        public string GetCredentialPassword(Guid id, string usageComment = null)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var data = new SUsageComment() { Comment = usageComment };
                var jsonString = JsonConvert.SerializeObject(data);

                var result = webClient.UploadString(_serviceEndpoint + "/credential/" + id + "/password", "POST", jsonString);
                var password = JsonConvert.DeserializeObject<string>(result);

                return password;
            }
        }

        /// <summary>
        /// GET of one entry; the Guid goes into the URL path in its default hyphenated form.
        /// </summary>
        public SCredential GetCredential(Guid id)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/credential/" + id);
                var credential = JsonConvert.DeserializeObject<SCredential>(result);

                return credential;
            }
        }

        /// <summary>
        /// Only serializes, with no request; its output suits AddSerializedCredential and
        /// UpdateSerializedCredential, which send the JSON text unchanged.
        /// </summary>
        public string SerializeCredential(SCredential credential)
        {
            return JsonConvert.SerializeObject(credential);
        }

        // returns the new ID
        public Guid AddSerializedCredential(string serializedCredential)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                // The body is sent exactly as given, and the reply is the new id as a JSON Guid.
                var result = webClient.UploadString(_serviceEndpoint + "/credential/", "POST", serializedCredential);
                return JsonConvert.DeserializeObject<Guid>(result);
            }
        }

        /// <summary>
        /// PUT to the given id; the URL takes its id from the argument, not from the JSON.
        /// </summary>
        public void UpdateSerializedCredential(Guid id, string serializedCredential)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                webClient.UploadString(_serviceEndpoint + "/credential/" + id, "PUT", serializedCredential);
            }
        }

        // returns the new ID
        public Guid AddCredential(SCredential credential)
        {
            // Serializes first, then returns the id that AddSerializedCredential receives from the
            // server.
            return AddSerializedCredential(JsonConvert.SerializeObject(credential));
        }

        public void UpdateCredential(SCredential credential)
        {
            // The URL is built from credential.Id, so the object must carry the id of an existing
            // entry.
            UpdateSerializedCredential(credential.Id, JsonConvert.SerializeObject(credential));
        }

        /// <summary>
        /// DELETE carrying the optional comment as a JSON body, so it goes through UploadString
        /// rather than a body-less download.
        /// </summary>
        public void DeleteCredential(Guid id, string comment = null)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var data = new SUsageComment() { Comment = comment };
                var jsonString = JsonConvert.SerializeObject(data);

                webClient.UploadString(_serviceEndpoint + "/credential/" + id, "DELETE", jsonString);
            }
        }

        /// <summary>
        /// Fetches the group hierarchy as a single root SCredentialGroup.
        /// </summary>
        public SCredentialGroup GetDatabaseHierarchy()
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/credentialgroup");
                var response = JsonConvert.DeserializeObject<SCredentialGroup>(result);

                return response;
            }
        }

        /// <summary>
        /// Same shape as GetDatabaseHierarchy, read from the offline endpoint.
        /// </summary>
        public SCredentialGroup GetDatabaseHierarchyOffline()
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/credentialgroupoffline");
                var response = JsonConvert.DeserializeObject<SCredentialGroup>(result);

                return response;
            }
        }

        /// <summary>
        /// Returns only the root group's id, sent as a JSON Guid.
        /// </summary>
        public Guid GetRootCredentialGroupId()
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/credentialgroup/root");
                var response = JsonConvert.DeserializeObject<Guid>(result);

                return response;
            }
        }

        public SCredentialGroup GetCredentialGroup(Guid id)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/credentialgroup/" + id);
                var credentialGroup = JsonConvert.DeserializeObject<SCredentialGroup>(result);

                return credentialGroup;
            }
        }

        /// <summary>
        /// Posts the whole group and returns the id the server assigns.
        /// </summary>
        public Guid AddCredentialGroup(SCredentialGroup credentialGroup)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var jsonString = JsonConvert.SerializeObject(credentialGroup);
                var result = webClient.UploadString(_serviceEndpoint + "/credentialgroup/", "POST", jsonString);

                return JsonConvert.DeserializeObject<Guid>(result);
            }
        }

        public void UpdateCredentialGroup(SCredentialGroup credentialGroup)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var jsonString = JsonConvert.SerializeObject(credentialGroup);
                // The URL takes its id from credentialGroup.Id.
                webClient.UploadString(_serviceEndpoint + "/credentialgroup/" + credentialGroup.Id, "PUT", jsonString);
            }
        }

        /// <summary>
        /// Same pattern as DeleteCredential: the optional comment travels in the DELETE body.
        /// </summary>
        public void DeleteCredentialGroup(Guid id, string comment = null)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var data = new SUsageComment() { Comment = comment };
                var jsonString = JsonConvert.SerializeObject(data);

                webClient.UploadString(_serviceEndpoint + "/credentialgroup/" + id, "DELETE", jsonString);
            }
        }

        /// <summary>
        /// A failure wrapping a WebException that has a server response becomes
        /// BelriZoAuthException; other web failures are rethrown unchanged, and
        /// UnableToConnectException passes through because it is not a WebException.
        /// </summary>
        public void ChangeUserPassword(ChangePasswordArguments args)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var jsonString = JsonConvert.SerializeObject(args);
                try
                {
                    webClient.UploadString(_serviceEndpoint + "/currentuser/password", "PUT", jsonString);
                }
                catch (WebException ex)
                {
                    var innerEx = ex.InnerException as WebException;
                    if (innerEx != null && innerEx.Response != null)
                    {
                        throw new BelriZoAuthException(ex.Message, ex);
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// The client name is appended to the configuration path as given.
        /// </summary>
        public SClientConfig GetClientConfiguration(string client)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/configuration/" + client);
                var response = JsonConvert.DeserializeObject<SClientConfig>(result);

                return response;
            }
        }

        /// <summary>
        /// Returns the server's JSON boolean for the given id.
        /// </summary>
        public bool GetCanUserAddEntry(Guid id)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/canuseraddentry/" + id);
                var response = JsonConvert.DeserializeObject<bool>(result);

                return response;
            }
        }

        public bool GetCanUserAddGroup(Guid id)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/canuseraddgroup/" + id);
                var response = JsonConvert.DeserializeObject<bool>(result);

                return response;
            }
        }

        /// <summary>
        /// Authenticated GET of server details into SAboutServer.
        /// </summary>
        public SAboutServer GetServerInfo()
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var result = webClient.DownloadString(_serviceEndpoint + "/about");
                var response = JsonConvert.DeserializeObject<SAboutServer>(result);

                return response;
            }
        }

        /// <summary>
        /// Posts the query as JSON and returns the matching entries and groups.
        /// </summary>
        public SSearchResults Search(SearchArguments args)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var jsonString = JsonConvert.SerializeObject(args);
                var searchResult = webClient.UploadString(_serviceEndpoint + "/search", "POST", jsonString);
                var searchResultObject = JsonConvert.DeserializeObject<SSearchResults>(searchResult);

                return searchResultObject;
            }
        }

        /// <summary>
        /// Posts the action name for the given id and returns the server's boolean; this method
        /// does not check which action names are valid.
        /// </summary>
        public bool IsCommentRequired(Guid id, string actionName)
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();

                var commentActionJsonString = JsonConvert.SerializeObject(new SCommentAction { ActionName = actionName });
                var isCommentRequired = webClient.UploadString(_serviceEndpoint + "/iscommentrequired/" + id, "POST", commentActionJsonString);
                var result = JsonConvert.DeserializeObject<bool>(isCommentRequired);

                return result;
            }
        }

        public bool IsOfflineAvailable()
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();
                var isOfflineAvailable = webClient.DownloadString(_serviceEndpoint + "/isofflineavailable");
                var result = JsonConvert.DeserializeObject<bool>(isOfflineAvailable);
                return result;
            }
        }

        /// <summary>
        /// Reads a whole number of days from the server; the path keeps its mixed case as written.
        /// </summary>
        public int GetDaysTillOfflineExpiry()
        {
            using (var webClient = new BelriZoWebClient())
            {
                webClient.Headers = this._headers;
                webClient.Headers[HttpRequestHeader.Authorization] = GetAccessToken();
                var offlineExpiry = webClient.DownloadString(_serviceEndpoint + "/GetDaysTillOfflineExpiry");
                var result = JsonConvert.DeserializeObject<int>(offlineExpiry);
                return result;
            }
        }


        /// <summary>
        /// Releases only the header collection; the static token cache and the global certificate
        /// callback stay in place for other instances.
        /// </summary>
        public void Dispose()
        {
            this._headers = null;
        }
    }
}
