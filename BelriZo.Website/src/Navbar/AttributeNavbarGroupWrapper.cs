/*
 * Wraps a navbar group node with HTML attributes that start as class="dropdown-toggle" and can be
 * added fluently. Whether it renders comes from the wrapped node, and ToViewModel hands the group
 * and the attribute dictionary to VMNavbarAttributeGroup.
 */
using System.Collections.Generic;
using Pleasant.Web.Mvc.Navbar;
using Pleasant.Web.Mvc.Navbar.ViewModels;
using System.Web;
using System.Web.Mvc;

namespace BelriZo.Website.Navbar
{
    public class AttributeNavbarGroupWrapper : Pleasant.Web.Mvc.Navbar.NavbarNodeWrapper
    {
        protected IDictionary<string, string> HtmlAttributesDictionary { get; private set; }
        public IEnumerable<KeyValuePair<string, string>> HtmlAttributes { get { return HtmlAttributesDictionary; } }

        public AttributeNavbarGroupWrapper(INavbarNode innerNode)
            : base(innerNode)
        {
            HtmlAttributesDictionary = new Dictionary<string, string>() { { "class", "dropdown-toggle" } };
        }

        /// <summary>
        /// A repeated key joins its values with a space, so WithAttribute("class", "open") gives
        /// "dropdown-toggle open". Keys are compared case-sensitively.
        /// </summary>
        public AttributeNavbarGroupWrapper WithAttribute(string attr, string value)
        {
            if(HtmlAttributesDictionary.ContainsKey(attr))
            {
                var existingVal = HtmlAttributesDictionary[attr];
                HtmlAttributesDictionary[attr] = existingVal + " " + value;
            }
            else
            {
                HtmlAttributesDictionary.Add(attr, value);
            }

            return this;
        }

        protected override bool CanRenderWrapper(HttpContext httpContext)
        {
            return InnerNode.CanRender(httpContext);
        }

        public override Pleasant.Web.Mvc.Navbar.ViewModels.VMNavbarNode ToViewModel(System.Web.HttpContext httpContext)
        {
            // InnerNode must be a NavbarGroup; otherwise "as" yields null, and the view model
            // constructor fails when it reads Id. The dictionary itself is passed, not a copy.
            return new VMNavbarAttributeGroup(InnerNode as NavbarGroup, HtmlAttributesDictionary, httpContext);
        }
    }
}
