// Stand-in for Microsoft.Owin.Security.OAuth (not served here): a token endpoint that grants a bearer token for a
// user name and password (the OAuth 2 password grant), and bearer authentication that reads the token back.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataHandler;
using Microsoft.Owin.Security.OAuth;

namespace Microsoft.Owin.Security.OAuth
{
    public class OAuthAuthorizationServerOptions
    {
        /// <summary>Application-relative path that takes POSTed token requests, e.g. "/api/token".</summary>
        public string TokenEndpointPath { get; set; }

        public TimeSpan AccessTokenExpireTimeSpan { get; set; } = TimeSpan.FromMinutes(20);

        public OAuthAuthorizationServerProvider Provider { get; set; } = new OAuthAuthorizationServerProvider();

        /// <summary>Defaults to the format that bearer authentication reads by default.</summary>
        public TicketDataFormat AccessTokenFormat { get; set; }
    }

    public class OAuthAuthorizationServerProvider
    {
        /// <summary>Checks the user name and password; a validated context gets its identity as a token.</summary>
        public virtual Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            return Task.FromResult(0);
        }
    }

    public class OAuthGrantResourceOwnerCredentialsContext
    {
        public OAuthGrantResourceOwnerCredentialsContext(IOwinContext context, OAuthAuthorizationServerOptions options, string userName, string password)
        {
            OwinContext = context;
            Options = options;
            UserName = userName;
            Password = password;
        }

        public IOwinContext OwinContext { get; }

        public OwinRequest Request => OwinContext.Request;

        public OwinResponse Response => OwinContext.Response;

        public OAuthAuthorizationServerOptions Options { get; }

        public string UserName { get; }

        public string Password { get; }

        public bool IsValidated { get; private set; }

        public AuthenticationTicket Ticket { get; private set; }

        public string Error { get; private set; }

        public string ErrorDescription { get; private set; }

        public void Validated(ClaimsIdentity identity)
        {
            Ticket = new AuthenticationTicket(identity, new AuthenticationProperties());
            IsValidated = true;
            Error = null;
        }

        public void SetError(string error, string errorDescription = null)
        {
            Error = error;
            ErrorDescription = errorDescription;
            IsValidated = false;
        }
    }

    public class OAuthAuthorizationServerMiddleware : OwinMiddleware
    {
        private readonly OAuthAuthorizationServerOptions _options;

        public OAuthAuthorizationServerMiddleware(OwinMiddleware next, OAuthAuthorizationServerOptions options)
            : base(next)
        {
            _options = options;
        }

        public override Task Invoke(IOwinContext context)
        {
            // This stub checks neither HTTPS nor the client. Katana passes plain-HTTP token
            // requests on unless AllowInsecureHttp is set. It also answers invalid_client when
            // ValidateClientAuthentication leaves the client unvalidated.
            if (context.Request.Path != _options.TokenEndpointPath || context.Request.Method != "POST")
                return Next.Invoke(context);

            var form = new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEnd().Split('&')
                .Select(x => x.Split(new[] { '=' }, 2))
                .GroupBy(x => Decode(x[0]))
                .ToDictionary(x => x.Key, x => x.First().Length > 1 ? Decode(x.First()[1]) : "");
            string grantType, userName, password;
            form.TryGetValue("grant_type", out grantType);
            form.TryGetValue("username", out userName);
            form.TryGetValue("password", out password);

            if (grantType != "password")
                return WriteJson(context, 400, "{\"error\":\"unsupported_grant_type\"}");

            var grant = new OAuthGrantResourceOwnerCredentialsContext(context, _options, userName, password);
            _options.Provider.GrantResourceOwnerCredentials(grant).GetAwaiter().GetResult();
            if (!grant.IsValidated)
                return WriteJson(context, 400, "{\"error\":" + Quote(grant.Error ?? "invalid_grant")
                    + (grant.ErrorDescription == null ? "" : ",\"error_description\":" + Quote(grant.ErrorDescription)) + "}");

            var now = DateTimeOffset.UtcNow;
            grant.Ticket.Properties.IssuedUtc = now;
            grant.Ticket.Properties.ExpiresUtc = now + _options.AccessTokenExpireTimeSpan;
            return WriteJson(context, 200, "{\"access_token\":" + Quote(_options.AccessTokenFormat.Protect(grant.Ticket))
                + ",\"token_type\":\"bearer\",\"expires_in\":"
                + ((long)_options.AccessTokenExpireTimeSpan.TotalSeconds).ToString(CultureInfo.InvariantCulture) + "}");
        }

        private static string Decode(string value)
        {
            return Uri.UnescapeDataString(value.Replace('+', ' '));
        }

        private static string Quote(string value)
        {
            return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private static Task WriteJson(IOwinContext context, int statusCode, string json)
        {
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = "application/json;charset=UTF-8";
            context.Response.Headers["Cache-Control"] = "no-cache";
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.Body.Write(bytes, 0, bytes.Length);
            return Task.FromResult(0);
        }
    }

    public class OAuthBearerAuthenticationOptions : AuthenticationOptions
    {
        public OAuthBearerAuthenticationOptions()
            : base("Bearer")
        {
        }

        public OAuthBearerAuthenticationProvider Provider { get; set; } = new OAuthBearerAuthenticationProvider();

        /// <summary>Defaults to the format that the token endpoint writes by default.</summary>
        public TicketDataFormat AccessTokenFormat { get; set; }
    }

    public class OAuthBearerAuthenticationProvider
    {
        /// <summary>May set or change the token read from the "Authorization: Bearer" header.</summary>
        public virtual Task RequestToken(OAuthRequestTokenContext context)
        {
            return Task.FromResult(0);
        }
    }

    public class OAuthRequestTokenContext
    {
        public OAuthRequestTokenContext(IOwinContext context, string token)
        {
            OwinContext = context;
            Token = token;
        }

        public IOwinContext OwinContext { get; }

        public OwinRequest Request => OwinContext.Request;

        public string Token { get; set; }
    }

    public class OAuthBearerAuthenticationMiddleware : AuthenticationMiddleware
    {
        public OAuthBearerAuthenticationMiddleware(OwinMiddleware next, OAuthBearerAuthenticationOptions options)
            : base(next, options)
        {
        }

        internal override AuthenticationHandler CreateHandler(IOwinContext context)
        {
            return new OAuthBearerAuthenticationHandler(context, (OAuthBearerAuthenticationOptions)Options);
        }
    }

    internal class OAuthBearerAuthenticationHandler : AuthenticationHandler
    {
        private readonly OAuthBearerAuthenticationOptions _options;

        public OAuthBearerAuthenticationHandler(IOwinContext context, OAuthBearerAuthenticationOptions options)
            : base(context, options)
        {
            _options = options;
        }

        protected override AuthenticationTicket AuthenticateCore()
        {
            var authorization = Context.Request.Headers["Authorization"];
            var token = new OAuthRequestTokenContext(Context,
                authorization != null && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : null);
            _options.Provider.RequestToken(token).GetAwaiter().GetResult();
            if (string.IsNullOrEmpty(token.Token))
                return null;

            var ticket = _options.AccessTokenFormat.Unprotect(token.Token);
            return ticket == null || ticket.Properties.ExpiresUtc < DateTimeOffset.UtcNow ? null : ticket;
        }
    }
}

namespace Owin
{
    public static class OAuthExtensions
    {
        private static readonly string[] AccessTokenPurposes = { "Microsoft.Owin.Security.OAuth", "Access_Token", "v1" };

        public static IAppBuilder UseOAuthAuthorizationServer(this IAppBuilder app, OAuthAuthorizationServerOptions options)
        {
            options.AccessTokenFormat = options.AccessTokenFormat ?? new TicketDataFormat(app.CreateDataProtector(AccessTokenPurposes));
            return app.Use(typeof(OAuthAuthorizationServerMiddleware), options);
        }

        public static IAppBuilder UseOAuthBearerAuthentication(this IAppBuilder app, OAuthBearerAuthenticationOptions options)
        {
            options.AccessTokenFormat = options.AccessTokenFormat ?? new TicketDataFormat(app.CreateDataProtector(AccessTokenPurposes));
            return app.Use(typeof(OAuthBearerAuthenticationMiddleware), options);
        }
    }
}
