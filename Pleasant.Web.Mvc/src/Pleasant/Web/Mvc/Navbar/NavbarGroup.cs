/*
 * A navbar node that holds child nodes and is visible only while at least one child can render for
 * the request. Its view model lists only those visible children. Children is kept as the sequence
 * passed in, so a lazy sequence is enumerated again on every CanRender and ToViewModel call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Navbar.ViewModels;

namespace Pleasant.Web.Mvc.Navbar
{
    public class NavbarGroup : NavbarNode
    {
        #region Constructors (3)

        [Obsolete("Use the 4 parameter constructor")]
        public NavbarGroup(string id, string label, IEnumerable<INavbarNode> children)
            : base(id, label)
        {
            // The obsolete constructor passes no description to the base.
            Initialize(children);
        }

        public NavbarGroup(string id, string label, string description, IEnumerable<INavbarNode> children)
            : base(id, label, description)
        {
            Initialize(children);
        }

        private void Initialize(IEnumerable<INavbarNode> children)
        {
            if (children == null)
            {
                // Null is rejected, but an empty sequence is accepted and yields a group that
                // never renders.
                throw new ArgumentNullException("children");
            }

            Children = children;
        }

        #endregion Constructors

        #region Properties (1)

        public IEnumerable<INavbarNode> Children { get; private set; }

        #endregion Properties

        #region Methods (2)

        // Public Methods (2) 

        public override bool CanRender(HttpContext httpContext)
        {
            // Any stops at the first visible child; with no children it returns false, so an empty
            // group is hidden. Example: two links, one denied, one allowed, gives true.
            return Children.Any(x => x.CanRender(httpContext));
        }

        public override VMNavbarNode ToViewModel(HttpContext httpContext)
        {
            return new VMNavbarGroup
            {
                Id = Id,
                Label = Label,
                Description = Description,
                Children = Children.Where(x => x.CanRender(httpContext)).Select(x => x.ToViewModel(httpContext))
            };
        }

        #endregion Methods
    }
}
