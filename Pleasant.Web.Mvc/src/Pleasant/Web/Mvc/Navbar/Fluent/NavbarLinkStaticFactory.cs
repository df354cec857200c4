namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    /// <summary>
    /// Link that renders a literal URL with no routing.
    /// </summary>
    public class NavbarLinkStaticFactory : NavbarLinkFactory
    {
        /// <summary>
        /// Static URL that will be placed onto the page
        /// </summary>
        protected internal string Url { get; set; }

        protected internal NavbarLinkStaticFactory(string label) : base(label)
        {
        }

        /// <summary>
        /// Url is passed as set, so it is null when ToUrl was never called.
        /// </summary>
        protected override INavbarNode CreateNode(string id, string label)
        {
            return new NavbarLinkStatic(
                id,
                label,
                Description,
                Url,
                HtmlAttributes);
        }
    }
    public static class NavbarLinkStaticFactoryMethods
    {
        public static NavbarLinkStaticFactory AddStaticLink(this NavbarGroupListFactory factory, string label)
        {
            if (factory == null) { throw new System.ArgumentNullException("factory"); }

            var newNodeFactory = new NavbarLinkStaticFactory(label);
            factory.AddNode(newNodeFactory);
            return newNodeFactory;
        }

        /// <summary>
        /// Add a static link (i.e. a raw HTML URL) with a label to the navbar, using the specified URL as the target
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="label"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static NavbarLinkStaticFactory AddStaticLink(this NavbarGroupListFactory factory, string label, string url)
        {
            return AddStaticLink(factory, label).ToUrl(url);
        }

        /// <summary>
        /// Specify the literal URL to use for link rendering
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="factory"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static T ToUrl<T>(this T factory, string url) where T : NavbarLinkStaticFactory
        {
            // No validation is done, so null or relative URLs go to the node as they are.
            factory.Url = url;
            return factory;
        }
    }
}
