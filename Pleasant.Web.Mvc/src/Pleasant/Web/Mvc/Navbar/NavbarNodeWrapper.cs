/*
 * Decorator base for navbar nodes. It forwards Id, Label, the view model, equality and hashing to
 * the inner node and adds one render condition supplied by the subclass. Wrappers can wrap other
 * wrappers, so a stacked node shows only when every layer's condition and the innermost node's own
 * check all hold.
 */
using System;
using System.Web;
using Pleasant.Web.Mvc.Navbar.ViewModels;

namespace Pleasant.Web.Mvc.Navbar
{
    public abstract class NavbarNodeWrapper : INavbarNode
    {
        #region Constructors (1)

        protected NavbarNodeWrapper(INavbarNode innerNode)
        {
            if (innerNode == null)
            {
                // Every wrapper needs a node to decorate; there is no empty wrapper.
                throw new ArgumentNullException("innerNode");
            }

            InnerNode = innerNode;
        }

        #endregion Constructors

        #region Properties (1)

        protected INavbarNode InnerNode { get; private set; }

        #endregion Properties

        #region Members (7)

        // Public Members (4) 

        public string Id
        {
            get { return InnerNode.Id; }
        }

        public string Label
        {
            get { return InnerNode.Label; }
        }

        public bool CanRender(HttpContext httpContext)
        {
            // The inner check runs first, and && skips the subclass check when the inner node is
            // already hidden.
            return InnerNode.CanRender(httpContext) && CanRenderWrapper(httpContext);
        }

        public virtual VMNavbarNode ToViewModel(HttpContext httpContext)
        {
            // A wrapper adds no view data; it only filters visibility.
            return InnerNode.ToViewModel(httpContext);
        }

        // Protected Methods (1) 

        protected abstract bool CanRenderWrapper(HttpContext httpContext);

        // Public Methods (2) 

        public sealed override bool Equals(object obj)
        {
            // Sealed, so every wrapper compares obj against its inner node; a wrapper therefore
            // equals whatever its inner node equals, including that unwrapped node.
            return InnerNode.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Same hash as the inner node, consistent with the forwarded Equals.
            return InnerNode.GetHashCode();
        }

        #endregion Members
    }
}
