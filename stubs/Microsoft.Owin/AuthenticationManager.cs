// Stand-in for Microsoft.Owin.Security (not served here): sign-in, sign-out, challenge and authentication of a
// request through the authentication middleware registered for it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace Microsoft.Owin.Security
{
    public interface IAuthenticationManager
    {
        ClaimsPrincipal User { get; set; }

        /// <summary>Reads the request's credentials of one authentication type; null when there are none.</summary>
        Task<AuthenticateResult> AuthenticateAsync(string authenticationType);

        IEnumerable<AuthenticationDescription> GetAuthenticationTypes();

        /// <summary>Issues each identity to the middleware of its AuthenticationType when the response starts.</summary>
        void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities);

        void SignIn(params ClaimsIdentity[] identities);

        void SignOut(params string[] authenticationTypes);

        /// <summary>Names the types that answer a 401 of this request; without a call, the active ones do.</summary>
        void Challenge(params string[] authenticationTypes);
    }

    internal class AuthenticationManager : IAuthenticationManager
    {
        private readonly IOwinContext _context;

        public AuthenticationManager(IOwinContext context)
        {
            _context = context;
        }

        internal List<AuthenticationHandler> Handlers { get; } = new List<AuthenticationHandler>();

        /// <summary>By authentication type: the ticket to issue, or null to remove the credentials.</summary>
        internal Dictionary<string, AuthenticationTicket> Grants { get; } = new Dictionary<string, AuthenticationTicket>();

        internal List<string> Challenges { get; private set; }

        public ClaimsPrincipal User
        {
            get { var user = _context.Request.User; return user == null ? null : user as ClaimsPrincipal ?? new ClaimsPrincipal(user); }
            set { _context.Request.User = value; }
        }

        public Task<AuthenticateResult> AuthenticateAsync(string authenticationType)
        {
            var handler = Handlers.FirstOrDefault(x => x.Options.AuthenticationType == authenticationType);
            var ticket = handler?.Authenticate();
            return Task.FromResult(ticket == null ? null : new AuthenticateResult(ticket.Identity, ticket.Properties, handler.Options.Description));
        }

        public IEnumerable<AuthenticationDescription> GetAuthenticationTypes()
        {
            return Handlers.Select(x => x.Options.Description).ToList();
        }

        public void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities)
        {
            foreach (var identity in identities)
                Grants[identity.AuthenticationType] = new AuthenticationTicket(identity, properties ?? new AuthenticationProperties());
        }

        public void SignIn(params ClaimsIdentity[] identities)
        {
            SignIn(new AuthenticationProperties(), identities);
        }

        public void SignOut(params string[] authenticationTypes)
        {
            foreach (var type in authenticationTypes)
                Grants[type] = null;
        }

        public void Challenge(params string[] authenticationTypes)
        {
            Challenges = (Challenges ?? new List<string>()).Concat(authenticationTypes).ToList();
        }

        /// <summary>Puts <paramref name="identity"/> first in the request's principal, keeping other signed-in identities.</summary>
        internal void AddUserIdentity(ClaimsIdentity identity)
        {
            var principal = new ClaimsPrincipal(identity);
            if (User != null)
                principal.AddIdentities(User.Identities.Where(x => x.IsAuthenticated));
            User = principal;
        }
    }

    public static class AuthenticationManagerExtensions
    {
        /// <summary>The identity that a passive middleware reads from this request, or null.</summary>
        public static ClaimsIdentity GetPassiveIdentity(this IAuthenticationManager manager, string authenticationType)
        {
            return manager.AuthenticateAsync(authenticationType).Result?.Identity;
        }

        /// <summary>Forgets that this browser passed two-factor verification.</summary>
        public static void ClearBrowserRememberFlag(this IAuthenticationManager manager)
        {
            manager.SignOut("TwoFactorRememberBrowser");
        }

        /// <summary>The registered types that have a caption, i.e. that the user signs in with elsewhere.</summary>
        public static IEnumerable<AuthenticationDescription> GetExternalAuthenticationTypes(this IAuthenticationManager manager)
        {
            return manager.GetAuthenticationTypes().Where(x => x.Caption != null);
        }
    }

    public class AuthenticateResult
    {
        public AuthenticateResult(ClaimsIdentity identity, AuthenticationProperties properties, AuthenticationDescription description)
        {
            Identity = identity;
            Properties = properties;
            Description = description;
        }

        public ClaimsIdentity Identity { get; }

        public AuthenticationProperties Properties { get; }

        public AuthenticationDescription Description { get; }
    }

    public class AuthenticationDescription
    {
        public string AuthenticationType { get; set; }

        public string Caption { get; set; }
    }

    public class AuthenticationTicket
    {
        public AuthenticationTicket(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            Identity = identity;
            Properties = properties;
        }

        public ClaimsIdentity Identity { get; }

        public AuthenticationProperties Properties { get; }
    }

    /// <summary>What travels with an identity in its ticket: persistence, issue and expiry times.</summary>
    public class AuthenticationProperties
    {
        public IDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();

        public bool IsPersistent
        {
            get { return Dictionary.ContainsKey(".persistent"); }
            set { if (value) Dictionary[".persistent"] = ""; else Dictionary.Remove(".persistent"); }
        }

        public DateTimeOffset? IssuedUtc
        {
            get { return GetTime(".issued"); }
            set { SetTime(".issued", value); }
        }

        public DateTimeOffset? ExpiresUtc
        {
            get { return GetTime(".expires"); }
            set { SetTime(".expires", value); }
        }

        private DateTimeOffset? GetTime(string key)
        {
            string value;
            return Dictionary.TryGetValue(key, out value) ? DateTimeOffset.Parse(value, CultureInfo.InvariantCulture) : (DateTimeOffset?)null;
        }

        private void SetTime(string key, DateTimeOffset? value)
        {
            if (value.HasValue)
                Dictionary[key] = value.Value.ToString("O", CultureInfo.InvariantCulture);
            else
                Dictionary.Remove(key);
        }
    }

    public enum AuthenticationMode
    {
        /// <summary>Authenticates every request and answers 401s that name no other type.</summary>
        Active,

        /// <summary>Acts only when its type is asked for by name.</summary>
        Passive,
    }

    public abstract class AuthenticationOptions
    {
        protected AuthenticationOptions(string authenticationType)
        {
            Description = new AuthenticationDescription();
            AuthenticationType = authenticationType;
        }

        public string AuthenticationType
        {
            get { return Description.AuthenticationType; }
            set { Description.AuthenticationType = value; }
        }

        public AuthenticationMode AuthenticationMode { get; set; }

        public AuthenticationDescription Description { get; set; }
    }

    /// <summary>Registers a per-request handler that reads the request's credentials and writes the response's.</summary>
    public abstract class AuthenticationMiddleware : OwinMiddleware
    {
        protected AuthenticationMiddleware(OwinMiddleware next, AuthenticationOptions options)
            : base(next)
        {
            Options = options;
        }

        public AuthenticationOptions Options { get; }

        internal abstract AuthenticationHandler CreateHandler(IOwinContext context);

        public override Task Invoke(IOwinContext context)
        {
            var handler = CreateHandler(context);
            var manager = (AuthenticationManager)context.Authentication;
            manager.Handlers.Add(handler);
            if (Options.AuthenticationMode == AuthenticationMode.Active)
            {
                var ticket = handler.Authenticate();
                if (ticket != null)
                    manager.AddUserIdentity(ticket.Identity);
            }
            context.Response.OnSendingHeaders(handler.ApplyResponse);
            return Next.Invoke(context);
        }
    }

    internal abstract class AuthenticationHandler
    {
        private bool _authenticated;
        private AuthenticationTicket _ticket;

        protected AuthenticationHandler(IOwinContext context, AuthenticationOptions options)
        {
            Context = context;
            Options = options;
        }

        public IOwinContext Context { get; }

        public AuthenticationOptions Options { get; }

        protected AuthenticationManager Manager => (AuthenticationManager)Context.Authentication;

        /// <summary>The request's ticket of this type, read once.</summary>
        public AuthenticationTicket Authenticate()
        {
            if (!_authenticated)
            {
                _ticket = AuthenticateCore();
                _authenticated = true;
            }
            return _ticket;
        }

        protected abstract AuthenticationTicket AuthenticateCore();

        public virtual void ApplyResponse()
        {
        }

        /// <summary>True when a 401 of this response is for this type.</summary>
        protected bool IsChallenged()
        {
            return Context.Response.StatusCode == 401 && (Manager.Challenges == null
                ? Options.AuthenticationMode == AuthenticationMode.Active
                : Manager.Challenges.Contains(Options.AuthenticationType));
        }
    }
}
