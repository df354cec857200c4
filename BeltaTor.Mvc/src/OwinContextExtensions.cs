using Microsoft.Owin;
using CommonServiceLocator;
using Pleasant.Extensions;
using System;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// Extensions to enable working with <see cref="IIdentityMvcConfiguration"/> from an <see cref="IOwinContext" />.
    /// </summary>
    public static class OwinContextExtensions
    {
        /// <summary>
        /// Gets or stores the Identity MVC configuration object in the OWIN context.
        /// </summary>
        /// <param name="context">The owin context where the configuration object is (or should be) stored.</param>
        /// <returns>A <see cref="IIdentityMvcConfiguration"/> object is returned if it's found/built in the OWIN context. Otherwise, an <see cref="ArgumentNullException"/>
        /// is thrown.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the owin context argument is null.</exception>
        public static IIdentityMvcConfiguration GetIdentityMvcConfiguration(this IOwinContext context)
        {
            // Checked explicitly because Get on a null context would otherwise fail with a less
            // specific exception.
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var config = context.Get<IIdentityMvcConfiguration>(Constants.IdentityMvcConfigurationKey);
            // On a miss the configuration is built once from the resolved source and stored under
            // the key, so later calls in the same OWIN context reuse it.
            if (config == null)
            {
                // A null result from Build would be stored and rebuilt on every call, since null
                // is treated as missing.
                config = context.GetDependencyResolver().GetInstance<IIdentityMvcConfigurationSource>().Build();
                context.Set(Constants.IdentityMvcConfigurationKey, config);
            }

            return config;
        }

        /// <summary>
        /// Gets or stores the identity configuration object in the OWIN context, as the MVC one above.
        /// </summary>
        public static IIdentityConfiguration GetIdentityConfiguration(this IOwinContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var config = context.Get<IIdentityConfiguration>(Constants.IdentityConfigurationKey);
            if (config == null)
            {
                config = context.GetDependencyResolver().GetInstance<IIdentityConfigurationSource>().Build();
                context.Set(Constants.IdentityConfigurationKey, config);
            }

            return config;
        }
    }
}
