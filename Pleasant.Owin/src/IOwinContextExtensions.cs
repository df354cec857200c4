namespace Pleasant.Extensions
{
    using System;
    using System.Security;

    using Pleasant.DependencyInjection;

    using Microsoft.Owin;

    /// <summary>
    /// OWIN helpers.
    /// </summary>
    public static class IOwinContextExtensions
    {
        /// <summary>
        /// Both methods use this one key into the context's environment, so a resolver stored by
        /// SetDependencyResolver is what GetDependencyResolver returns; changing it orphans
        /// resolvers stored earlier in the request.
        /// </summary>
        private const string OwinResoverKey = "Pleasant.Owin.Resolver";

        /// <summary>
        /// Gets the resolver for the specified context.
        /// </summary>
        [SecuritySafeCritical]
        public static IResolver GetDependencyResolver(this IOwinContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // Returns null when no resolver was set for this request.
            return context.Get<IResolver>(OwinResoverKey);
        }

        /// <summary>
        /// Sets the resolver for the specified context.
        /// </summary>
        [SecuritySafeCritical]
        public static void SetDependencyResolver(this IOwinContext context, IResolver resolver)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // Overwrites any resolver already stored; passing null stores null.
            context.Set<IResolver>(OwinResoverKey, resolver);
        }
    }
}
