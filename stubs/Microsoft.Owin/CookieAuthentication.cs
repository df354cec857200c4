// Stand-in for Microsoft.Owin.Security.Cookies (not served here): an identity kept in a protected cookie, checked by
// the provider on each request, and a 401 turned into a redirect to the login path with the return URL.
using System;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Microsoft.Owin.Security.DataHandler;

namespace Microsoft.Owin.Security.Cookies
{
    public class CookieAuthenticationOptions : AuthenticationOptions
    {
        public CookieAuthenticationOptions()
            : base("Cookies")
        {
        }

        /// <summary>Defaults to ".AspNet." and the authentication type.</summary>
        public string CookieName { get; set; }

        /// <summary>Application-relative path of the login page; no redirect on 401 when null.</summary>
        public string LoginPath { get; set; }

        public string ReturnUrlParameter { get; set; } = "ReturnUrl";

        /// <summary>Lifetime of a ticket whose sign-in gave no expiry.</summary>
        public TimeSpan ExpireTimeSpan { get; set; } = TimeSpan.FromDays(14);

        /// <summary>Reissues a ticket past half its lifetime with a fresh one of the same length.</summary>
        public bool SlidingExpiration { get; set; } = true;

        public CookieAuthenticationProvider Provider { get; set; } = new CookieAuthenticationProvider();

        /// <summary>Defaults to a format protected by the application's data protection provider.</summary>
        public TicketDataFormat TicketDataFormat { get; set; }
    }

    public class CookieAuthenticationProvider
    {
        /// <summary>Checks the identity read from a cookie; it may replace or reject it.</summary>
        public virtual Task ValidateIdentity(CookieValidateIdentityContext context)
        {
            return Task.FromResult(0);
        }
    }

    public class CookieValidateIdentityContext
    {
        public CookieValidateIdentityContext(IOwinContext context, AuthenticationTicket ticket, CookieAuthenticationOptions options)
        {
            OwinContext = context;
            Identity = ticket.Identity;
            Properties = ticket.Properties;
            Options = options;
        }

        public IOwinContext OwinContext { get; }

        public ClaimsIdentity Identity { get; private set; }

        public AuthenticationProperties Properties { get; }

        public CookieAuthenticationOptions Options { get; }

        public void ReplaceIdentity(IIdentity identity)
        {
            Identity = new ClaimsIdentity(identity);
        }

        /// <summary>The request goes on as if it had no cookie.</summary>
        public void RejectIdentity()
        {
            Identity = null;
        }
    }

    public class CookieAuthenticationMiddleware : AuthenticationMiddleware
    {
        public CookieAuthenticationMiddleware(OwinMiddleware next, CookieAuthenticationOptions options)
            : base(next, options)
        {
        }

        internal override AuthenticationHandler CreateHandler(IOwinContext context)
        {
            return new CookieAuthenticationHandler(context, (CookieAuthenticationOptions)Options);
        }
    }

    internal class CookieAuthenticationHandler : AuthenticationHandler
    {
        private readonly CookieAuthenticationOptions _options;
        private bool _renew;

        public CookieAuthenticationHandler(IOwinContext context, CookieAuthenticationOptions options)
            : base(context, options)
        {
            _options = options;
        }

        protected override AuthenticationTicket AuthenticateCore()
        {
            string cookie;
            if (!Context.Request.Cookies.TryGetValue(_options.CookieName, out cookie))
                return null;
            var ticket = _options.TicketDataFormat.Unprotect(cookie);
            if (ticket == null)
                return null;

            var now = DateTimeOffset.UtcNow;
            var issued = ticket.Properties.IssuedUtc;
            var expires = ticket.Properties.ExpiresUtc;
            if (expires < now)
                return null;
            _renew = _options.SlidingExpiration && issued.HasValue && expires.HasValue && expires.Value - now < now - issued.Value;

            var context = new CookieValidateIdentityContext(Context, ticket, _options);
            _options.Provider.ValidateIdentity(context).GetAwaiter().GetResult();
            return context.Identity == null ? null : new AuthenticationTicket(context.Identity, context.Properties);
        }

        public override void ApplyResponse()
        {
            var now = DateTimeOffset.UtcNow;
            AuthenticationTicket grant;
            if (Manager.Grants.TryGetValue(_options.AuthenticationType, out grant))
            {
                if (grant == null)
                    WriteCookie("", new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeSpan.Zero));
                else
                {
                    grant.Properties.ExpiresUtc = grant.Properties.ExpiresUtc ?? now + _options.ExpireTimeSpan;
                    // A sign-in on the login path doesn't redirect to the return URL here, unlike
                    // the real cookie middleware.
                    Issue(grant, now);
                }
            }
            else if (_renew && Authenticate() != null)
            {
                var properties = Authenticate().Properties;
                properties.ExpiresUtc = now + (properties.ExpiresUtc.Value - properties.IssuedUtc.Value);
                Issue(Authenticate(), now);
            }

            // A 401 always becomes a redirect here; the real provider answers an XMLHttpRequest
            // with an X-Responded-JSON header instead.
            if (_options.LoginPath != null && IsChallenged())
            {
                var request = Context.Request;
                var returnUrl = request.PathBase + request.Path + (request.QueryString.Length > 0 ? "?" + request.QueryString : "");
                Context.Response.Redirect(request.PathBase + _options.LoginPath + "?" + Uri.EscapeDataString(_options.ReturnUrlParameter) + "=" + Uri.EscapeDataString(returnUrl));
            }
        }

        private void Issue(AuthenticationTicket ticket, DateTimeOffset now)
        {
            ticket.Properties.IssuedUtc = now;
            WriteCookie(_options.TicketDataFormat.Protect(ticket), ticket.Properties.IsPersistent ? ticket.Properties.ExpiresUtc : null);
        }

        private void WriteCookie(string value, DateTimeOffset? expires)
        {
            var cookie = _options.CookieName + "=" + value + "; path=/";
            if (expires.HasValue)
                cookie += "; expires=" + expires.Value.UtcDateTime.ToString("ddd, dd-MMM-yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture);
            if (Context.Request.IsSecure)
                cookie += "; secure";
            Context.Response.Headers.Append("Set-Cookie", cookie + "; HttpOnly");
        }
    }
}

namespace Owin
{
    public static class CookieAuthenticationExtensions
    {
        public static IAppBuilder UseCookieAuthentication(this IAppBuilder app, CookieAuthenticationOptions options)
        {
            options.CookieName = options.CookieName ?? ".AspNet." + options.AuthenticationType;
            options.TicketDataFormat = options.TicketDataFormat
                ?? new TicketDataFormat(app.CreateDataProtector(typeof(CookieAuthenticationMiddleware).FullName, options.AuthenticationType, "v1"));
            return app.Use(typeof(CookieAuthenticationMiddleware), options);
        }
    }
}
