using System;
using Microsoft.Owin;
using Pleasant.DependencyInjection;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// Used to build instances of <see cref="IIdentityMvcOperationContext"/>.
    /// </summary>
    [Injectable(InjectableCardinality.Single)]
    public interface IIdentityMvcOperationContextProvider
    {
        /// <summary>
        /// Builds an <see cref="IIdentityMvcOperationContext"/> for the provided OWIN context.
        /// </summary>
        /// <param name="context">The OWIN context for the current request.</param>
        IIdentityMvcOperationContext Build(IOwinContext context);
    }

    /// <summary>
    /// The default implementation of <see cref="IIdentityMvcOperationContextProvider"/> that builds
    /// an instance of <see cref="IdentityMvcOperationContext"/>.
    /// </summary>
    public class IdentityMvcOperationContextProvider : IIdentityMvcOperationContextProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityMvcOperationContextProvider"/> class.
        /// </summary>
        /// <param name="siteNameProvider">An <see cref="ISiteNameProvider"/>.</param>
        public IdentityMvcOperationContextProvider(ISiteNameProvider siteNameProvider)
        {
            // The provider is shared by every context this factory builds.
            this.SiteNameProvider = siteNameProvider ?? throw new ArgumentNullException(nameof(siteNameProvider));
        }
        
        private ISiteNameProvider SiteNameProvider { get; }

        /// <inheritdoc />
        public IIdentityMvcOperationContext Build(IOwinContext context)
        {
            // Each call creates a new context bound to the given request's principal.
            return new IdentityMvcOperationContext(context, this.SiteNameProvider);
        }
    }
}
