/*
 * View models for rendering a navbar tree. Groups nest child nodes, and links carry a URL plus
 * HTML attributes that are flattened into one attribute string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Web.Mvc.Navbar.ViewModels
{
    public abstract class VMNavbarNode
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
    }

    public class VMNavbarGroup : VMNavbarNode
    {
        public IEnumerable<VMNavbarNode> Children { get; set; }
    }

    public class VMNavbarLink : VMNavbarNode
    {
        public string Url { get; set; }
        public IEnumerable<KeyValuePair<string, string>> HtmlAttributes { get; set; }

        public string HtmlAttributesCombined
        {
            get
            {
                // Example: pairs (class, nav) and (data-x, 1) give class="nav" data-x="1".
                // HtmlAttributes must not be null when this is read.
                return string.Join(" ", HtmlAttributes.Select(x => string.Format("{0}=\"{1}\"", x.Key, x.Value)));
            }
        }
    }
}
