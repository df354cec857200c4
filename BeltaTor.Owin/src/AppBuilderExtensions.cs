using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Extensions;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using Microsoft.Owin.Security.OAuth;
using Owin;

namespace BeltaTor.Owin
{
    /// <summary>
    /// The identity part of the site's start-up. The request's dependency resolver must be set by
    /// middleware added before these.
    /// </summary>
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// The application cookie, and the passive cookies of a sign-in in progress, a browser that
        /// passed two-factor verification and an external sign-in.
        /// </summary>
        public static IAppBuilder UseIdentityAuthentication(this IAppBuilder app, IdentityAuthenticationOptions options)
        {
            if (app == null) throw new ArgumentNullException("app");
            if (options == null) throw new ArgumentNullException("options");

            app.Use<UseHandlerMiddleware>(Store("BeltaTor.IdentityAuthenticationOptions", options));
            app.UseCookieAuthentication(options);
            foreach (var type in new[] { DefaultAuthenticationTypes.PartiallyVerifiedCookie, DefaultAuthenticationTypes.TwoFactorRememberBrowserCookie, DefaultAuthenticationTypes.ExternalCookie })
            {
                app.UseCookieAuthentication(new CookieAuthenticationOptions { AuthenticationType = type, AuthenticationMode = AuthenticationMode.Passive });
            }
            return app;
        }

        /// <summary>
        /// The token endpoint and the bearer authentication of its tokens, asked for by name
        /// ("ApplicationBasicOAuth").
        /// </summary>
        public static IAppBuilder UseIdentityBasicOAuth(this IAppBuilder app, IdentityBasicOAuthOptions options)
        {
            if (app == null) throw new ArgumentNullException("app");
            if (options == null) throw new ArgumentNullException("options");

            app.Use<UseHandlerMiddleware>(Store("BeltaTor.IdentityBasicOAuthOptions", options));
            app.UseOAuthAuthorizationServer(options);
            return app.UseOAuthBearerAuthentication(new OAuthBearerAuthenticationOptions
            {
                AuthenticationType = DefaultAuthenticationTypes.OAuth,
                AuthenticationMode = AuthenticationMode.Passive,
                AccessTokenFormat = options.AccessTokenFormat,
                Provider = new IdentityBasicOAuthBearerProvider(),
            });
        }

        /// <summary>Puts the options where OwinContextExtensions reads them, for each request.</summary>
        private static Func<IOwinContext, Func<Task>, Task> Store<T>(string key, T options)
        {
            return (context, next) =>
            {
                context.Set(key, options);
                return next();
            };
        }
    }
}
