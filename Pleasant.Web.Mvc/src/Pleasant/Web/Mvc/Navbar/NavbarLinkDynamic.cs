/*
 * A navbar link whose URL comes from a caller-supplied delegate, called afresh on every
 * GenerateUrl. The base class calls it both while checking visibility and while building the view
 * model, so the delegate runs at least twice per render unless the visibility answer is cached.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarLinkDynamic : NavbarLink
    {
        #region Fields (1)

        /// <summary>
        /// Set only through Initialize; never null after construction.
        /// </summary>
        private Func<UrlHelper, string> _urlBuilder;
        #endregion Fields

        #region Constructors (2)

        [Obsolete("Use the 5 parameter constructor")]
        public NavbarLinkDynamic(string id, string label, Func<UrlHelper, string> urlBuilder, IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, htmlAttributes)
        {
            Initialize(urlBuilder);
        }

        public NavbarLinkDynamic(string id, string label, string description, Func<UrlHelper, string> urlBuilder, IEnumerable<KeyValuePair<string, string>> htmlAttributes)
            : base(id, label, description, htmlAttributes)
        {
            Initialize(urlBuilder);
        }

        private void Initialize(Func<UrlHelper, string> urlBuilder)
        {
            if (urlBuilder == null)
            {
                // A null delegate is rejected at construction rather than at first render.
                throw new ArgumentNullException("urlBuilder");
            }

            _urlBuilder = urlBuilder;
        }

        #endregion Constructors

        #region Methods (1)

        // Protected Methods (1) 

        protected override string GenerateUrl(UrlHelper urlHelper)
        {
            // A delegate that returns null, an empty string or a "#" fragment makes the base class
            // skip the action lookup.
            return _urlBuilder(urlHelper);
        }

        #endregion Methods
    }
}
