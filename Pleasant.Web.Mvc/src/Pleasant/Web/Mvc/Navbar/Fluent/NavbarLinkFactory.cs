/*
 * Base for link factories that adds a map of HTML attributes for the rendered link. The extension
 * methods set entries and return the same typed factory so fluent calls can be chained.
 */
using System.Collections.Generic;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    /// <summary>
    /// Adds an Html attributes collecton that can be set which will be used to render the link
    /// </summary>
    public abstract class NavbarLinkFactory : NavbarNodeFactory
    {
        protected internal IDictionary<string, string> HtmlAttributes { get; private set; }

        protected NavbarLinkFactory(string label) : base(label)
        {
            HtmlAttributes = new Dictionary<string, string>();
        }
    }

    public static class NavbarLinkFactoryMethods
    {
        public static T WithAttribute<T>(this T factory, string attributeName, string value) where T : NavbarLinkFactory
        {
            if (string.IsNullOrEmpty(attributeName)) { throw new System.ArgumentNullException("attributeName"); }
            // Names are lowercased, so "Title" and "title" share one entry and the later call
            // overwrites it; a null value is stored as given.
            factory.HtmlAttributes[attributeName.ToLowerInvariant()] = value;
            return factory;
        }

        public static T WithClass<T>(this T factory, string @class) where T : NavbarLinkFactory
        {
            if (string.IsNullOrEmpty(@class)) { throw new System.ArgumentNullException("class"); }
            // Classes accumulate instead of replacing: an existing "btn" followed by
            // WithClass("active") gives "btn active". Repeats are not removed, and a class set
            // through WithAttribute("Class", …) is also found here because of the lowercasing.
            if (factory.HtmlAttributes.ContainsKey("class")) { @class = factory.HtmlAttributes["class"] + " " + @class; }
            factory.HtmlAttributes["class"] = @class;
            return factory;
        }
    }
}
