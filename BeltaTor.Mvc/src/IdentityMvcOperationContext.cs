using System;
using System.Security.Claims;
using System.Security.Principal;

using Microsoft.Owin;
using Microsoft.Owin.Security;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Owin;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// Identity MVC-specific operation context.
    /// </summary>
    [Injectable(InjectableCardinality.Multiple)]
    public interface IIdentityMvcOperationContext : IIdentityOperationContext, IOwinAuthenticationContext,
        ITransformableContext<IIdentityMvcOperationContext, IIdentity>
    {
        /// <summary>
        /// Gets the MVC configuration object.
        /// </summary>
        /// <value>IA <see cref="IIdentityMvcConfiguration"/> MVC configuration object.</value>
        IIdentityMvcConfiguration MvcConfig { get; }
        /// <summary>
        /// Gets the name of the site.
        /// </summary>
        /// <value>A <see cref="string"/> representing the name of the site.</value>
        string SiteName { get; }
    }

    /// <summary>
    /// Identity MVC implementation of <see cref="IIdentityOperationContext"/>. Enables access to context information
    /// important to content serving through Identity in an MVC environment.
    /// </summary>
    public class IdentityMvcOperationContext : IIdentityMvcOperationContext
    {
        /// <summary>
        /// The OWIN context is kept so Authentication, Config and MvcConfig are read live from it
        /// on every access rather than captured at construction.
        /// </summary>
        private IOwinContext OwinContext { get; }
        private ISiteNameProvider SiteNameProvider { get; }

        /// <inheritdoc />
        public IPrincipal ActingUser { get; }

        /// <inheritdoc />
        public IAuthenticationManager Authentication
        {
            get { return this.OwinContext.Authentication; }
        }

        /// <inheritdoc />
        public IIdentityConfiguration Config
        {
            // Configuration is fetched on each get, so a value stored later in the OWIN context is
            // still picked up.
            get { return this.OwinContext.GetIdentityConfiguration(); }
        }

        /// <inheritdoc />
        public IIdentityMvcConfiguration MvcConfig
        {
            // Goes through GetIdentityMvcConfiguration, which builds and caches the configuration
            // in the OWIN context on first use.
            get { return OwinContextExtensions.GetIdentityMvcConfiguration(this.OwinContext); }
        }

        /// <inheritdoc />
        public string SiteName
        {
            get { return this.SiteNameProvider.SiteName; }
        }

        /// <summary>
        /// Private so that the acting user can differ from the OWIN principal only through
        /// Transform.
        /// </summary>
        private IdentityMvcOperationContext(IOwinContext owinContext, ISiteNameProvider siteNameProvider,
            IPrincipal actingUser)
        {
            this.OwinContext = owinContext ?? throw new ArgumentNullException(nameof(owinContext));
            this.SiteNameProvider = siteNameProvider ?? throw new ArgumentNullException(nameof(siteNameProvider));
            // A null principal becomes an unauthenticated principal over an empty ClaimsIdentity,
            // so ActingUser is never null and Identity.IsAuthenticated is false.
            this.ActingUser = actingUser ?? new ClaimsIdentity().ToPrincipal();
        }
        /// <summary>
        /// Creates a new instance of the <see cref="IdentityMvcOperationContext"/> class.
        /// </summary>
        /// <param name="owinContext">The OWIN context supporting the request.</param>
        /// <param name="siteNameProvider">A <see cref="ISiteNameProvider"/>.</param>
        public IdentityMvcOperationContext(IOwinContext owinContext, ISiteNameProvider siteNameProvider)
            : this(owinContext, siteNameProvider, owinContext?.Authentication?.User)
        {
        }

        /// <inheritdoc />
        public IIdentityMvcOperationContext Transform(IIdentity newContext)
        {
            // Shares the OWIN context and site name provider but replaces the acting user; a null
            // identity yields the unauthenticated empty principal.
            return new IdentityMvcOperationContext(this.OwinContext, this.SiteNameProvider, newContext?.ToPrincipal());
        }

        /// <inheritdoc />
        IOwinAuthenticationContext ITransformableContext<IOwinAuthenticationContext, IIdentity>.Transform(IIdentity newContext)
        {
            // Explicit interface implementation forwards to the public Transform so both interface
            // shapes return the same MVC context type.
            return Transform(newContext);
        }


        /// <inheritdoc />
        public void Dispose()
        {
        }
    }
}
