/*
 * A navbar link with a fixed URL that skips the base class's action lookup entirely: CanRender is
 * overridden to return true, so only wrappers stacked around it can hide it.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarLinkStatic : NavbarLink
    {
        #region Fields (1)

        private readonly string _url;
        #endregion Fields
        #region Constructors (2)

        [Obsolete("Use the 5 parameter constructor")]
        public NavbarLinkStatic(string id, string label, string url,
            IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, htmlAttributes)
        {
            // The URL is stored unchecked; null passes through to the view model.
            _url = url;
        }

        public NavbarLinkStatic(string id, string label, string description, string url,
            IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, description, htmlAttributes)
        {
            _url = url;
        }

        #endregion Constructors

        #region Methods (2)

        // Protected Methods (1) 

        protected override string GenerateUrl(UrlHelper urlHelper)
        {
            return _url;
        }

        /// <summary>
        /// Bypasses the base class's caching, route resolution and red failure styling.
        /// </summary>
        public override bool CanRender(System.Web.HttpContext httpContext)
        {
            return true;
        }

        #endregion Methods
    }
}
