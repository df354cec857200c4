/*
 * Typed readers for values kept in the OWIN environment under BeltaTor keys; each throws on a null
 * context and otherwise returns whatever Get yields for its key.
 */
using System;
using Microsoft.Owin;
using BeltaTor;

namespace BeltaTor.Owin
{
    public static class OwinContextExtensions
    {
        public static IdentityAuthenticationOptions GetIdentityAuthenticationOptions(this IOwinContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            return context.Get<IdentityAuthenticationOptions>("BeltaTor.IdentityAuthenticationOptions");
        }

        public static IdentityBasicOAuthOptions GetIdentityBasicOAuthOptions(this IOwinContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            return context.Get<IdentityBasicOAuthOptions>("BeltaTor.IdentityBasicOAuthOptions");
        }

        /// <summary>
        /// Null both when no cookie validation stored a value on this request and when the
        /// validated cookie had no ExpiresUtc.
        /// </summary>
        public static DateTimeOffset? GetIdentityExpiration(this IOwinContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            return context.Get<DateTimeOffset?>("BeltaTor.IdentityExpiration");
        }
    }
}
