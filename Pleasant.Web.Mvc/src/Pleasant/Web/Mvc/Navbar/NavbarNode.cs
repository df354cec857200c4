/*
 * Base for built navbar nodes: it checks and stores the id, label and description once at
 * construction. Subclasses supply the view model and may override CanRender. Equality and hashing
 * depend only on Id and are sealed.
 */
using Pleasant.Web.Mvc.Navbar.ViewModels;
using System;
using System.Web;

namespace Pleasant.Web.Mvc.Navbar
{
    /// <summary>
    /// Abstract implementation of INavbarNode
    /// </summary>
    public abstract class NavbarNode : INavbarNode
    {
        [Obsolete("Use the 3 parameter constructor")]
        protected NavbarNode(string id, string label)
        {
            Initialize(id, label, null);
        }

        protected NavbarNode(string id, string label, string description)
        {
            Initialize(id, label, description);
        }

        /// <summary>
        /// Both constructors funnel here; a null or empty id or label throws, while a null
        /// description is allowed, and the obsolete constructor passes null for it.
        /// </summary>
        private void Initialize(string id, string label, string description)
        {
            //Validate input
            if (string.IsNullOrEmpty(id)) { throw new ArgumentNullException("id"); }
            if (string.IsNullOrEmpty(label)) { throw new ArgumentNullException("label"); }

            Id = id;
            Label = label;
            Description = description;
        }

        public string Id { get; private set; }
        public string Label { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Every node renders unless a subclass overrides this to hide it for a given request.
        /// </summary>
        public virtual bool CanRender(HttpContext httpContext)
        {
            return true;
        }

        public abstract VMNavbarNode ToViewModel(HttpContext httpContext);

        /// <summary>
        /// Sealed so that subclasses cannot make equality depend on anything besides Id.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            return Core.Op.Equals(this, obj, x => x.Id);
        }

        /// <summary>
        /// Hashes the same Id that Equals compares, so nodes that are equal also share a hash code.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return Core.Op.GetHashCode(Id);
        }

    }
}
