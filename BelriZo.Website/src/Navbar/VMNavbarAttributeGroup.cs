/*
 * Navbar group view model that copies the group's id and label, exposes only the children that can
 * render, and joins its HTML attributes into one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Web.Mvc.Navbar;
using Pleasant.Web.Mvc.Navbar.ViewModels;

namespace BelriZo.Website.Navbar
{
    public class VMNavbarAttributeGroup : VMNavbarGroup
    {

        public IEnumerable<KeyValuePair<string, string>> HtmlAttributes { get; set; }
        /// <summary>
        /// Example: class mapped to "dropdown-toggle open" and data-x mapped to "1" give
        /// class="dropdown-toggle open" data-x="1". Values are inserted as they stand.
        /// </summary>
        public string HtmlAttributesCombined { get { return String.Join(" ", HtmlAttributes.Select(x => String.Format("{0}=\"{1}\"", x.Key, x.Value))); } }

        public VMNavbarAttributeGroup(NavbarGroup groupVm, IEnumerable<KeyValuePair<string, string>> htmlAttributes, System.Web.HttpContext httpContext)
        {
            this.Id = groupVm.Id;
            this.Label = groupVm.Label;

            // Where and Select are deferred, so CanRender and ToViewModel run again, with the
            // captured httpContext, each time Children is enumerated.
            this.Children = groupVm.Children.Where(x => x.CanRender(httpContext)).Select(x => x.ToViewModel(httpContext));

            this.HtmlAttributes = htmlAttributes;
        }
    }
}
