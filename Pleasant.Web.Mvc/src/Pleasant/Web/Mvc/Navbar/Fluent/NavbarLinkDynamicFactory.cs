using JetBrains.Annotations;
using System;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    /// <summary>
    /// Link whose URL is computed by a callback each time it is rendered, not once at build time.
    /// </summary>
    public class NavbarLinkDynamicFactory : NavbarLinkFactory
    {
        protected internal Func<UrlHelper, string> UrlBuilder { get; set; }

        protected internal NavbarLinkDynamicFactory(string label) : base(label)
        {
        }

        /// <summary>
        /// UrlBuilder stays null when ToUrl was never called, and the node receives it as it is.
        /// </summary>
        protected override INavbarNode CreateNode(string id, string label)
        {
            return new NavbarLinkDynamic(
                id,
                label,
                Description,
                UrlBuilder,
                HtmlAttributes);
        }
    }
    public static class NavbarLinkDynamicFactoryMethods
    {
        public static NavbarLinkDynamicFactory AddDynamicLink(this NavbarGroupListFactory factory, string label)
        {
            if (factory == null) { throw new ArgumentNullException("factory"); }

            var newNodeFactory = new NavbarLinkDynamicFactory(label);
            factory.AddNode(newNodeFactory);
            return newNodeFactory;
        }

        /// <summary>
        /// Add a dynamic link, that generates a link even on subsequent requests.  CAUTION:  This
        /// has strong implications if the app is multi-tenanted by a subdomain
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="label"></param>
        /// <param name="urlBuilder">Function that is called during rendering to return a URL</param>
        /// <returns></returns>
        public static NavbarLinkDynamicFactory AddDynamicLink(this NavbarGroupListFactory factory, string label, Func<UrlHelper, string> urlBuilder)
        {
            // The callback is kept and reused on later requests, so it must not capture anything
            // specific to one request.
            return AddDynamicLink(factory, label).ToUrl(urlBuilder);
        }

        /// <summary>
        /// Specify a method to invoke to generate a URL during rendering
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="factory"></param>
        /// <param name="urlBuilder"></param>
        /// <returns></returns>
        public static T ToUrl<T>(this T factory, Func<UrlHelper, string> urlBuilder) where T : NavbarLinkDynamicFactory
        {
            // Rejects a null builder, so only factories that never had ToUrl called carry a null.
            if (urlBuilder == null) { throw new ArgumentNullException("urlBuilder"); }

            factory.UrlBuilder = urlBuilder;
            return factory;
        }
    }
}
