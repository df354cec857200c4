using System;
using System.Collections.Generic;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    /// <summary>
    /// Base class for classes which can generate an INavbarNode for a navbar
    /// </summary>
    public abstract class NavbarNodeFactory
    {
        #region Const

        /// <summary>
        /// Special value to be used in the Id property to indicate the id should be
        /// generated from the label and the baseid
        /// </summary>
        private const string AUTO_ID = "NAVBAR_AUTOGENERATE_ID";

        #endregion Const

        #region Constructors

        /// <summary>
        /// Initialize the default values for this instance
        /// </summary>
        /// <param name="label"></param>
        protected NavbarNodeFactory(string label)
        {
            // A label is required because it is used for equality and for id generation when no
            // explicit Id is set.
            if (string.IsNullOrEmpty(label)) { throw new ArgumentNullException("label"); }

            // The placeholder marks the id as not chosen; BuildNode then derives one from the
            // parent id and the label.
            Id = AUTO_ID;
            Label = label;
            // Defaults to Last, so with no explicit position children keep the order in which they
            // were added.
            Position = NavbarPostion.Last;
            WrapperFactories = new List<NavbarNodeWrapperFactory>();
        }

        #endregion Constructors


        /// <summary>
        /// Implement this method in the derived class to provide an instance of the corresponding
        /// INavbarNode for this factory
        /// </summary>
        /// <param name="id"></param>
        /// <param name="label"></param>
        /// <returns></returns>
        protected abstract INavbarNode CreateNode(string id, string label);

        protected internal string Id { get; set; }
        protected internal string Label { get; set; }
        protected internal string Description { get; set; }
        protected internal NavbarPostion Position { get; set; }
        protected internal IList<NavbarNodeWrapperFactory> WrapperFactories { get; private set; }

        /// <summary>
        /// Generates the INavbarNode corresponding to this factory, including any
        /// NavbarNodeFactory wrapper instances that have been added
        /// </summary>
        /// <param name="baseId"></param>
        /// <returns></returns>
        public virtual INavbarNode BuildNode(string baseId)
        {
            //If they gave us the special auto id placeholder, construct one from the label
            var id = Id;
            // Ordinal comparison, so only the exact placeholder triggers generation. For example
            // parent "navbar" with label "GL" gives "navbar_GL".
            if (string.Equals(id, AUTO_ID))
                id = NavbarId.Generate(baseId, Label);

            //Construct the actual node
            var node = CreateNode(id, Label);


            //For all the wrappers that have been specified, it's time to wrap the node.
            foreach (var factory in WrapperFactories)
            {
                // Wrappers are applied in the order they were added, so the last wrapper is the
                // outermost one.
                node = factory(node);
            }

            //Ok, all set
            return node;
        }

        //These two overrides make sure that any NavbarNodeFactory that has been given an Id
        //ONLY Compares ids, ignoring the label. This will ensure that OVERRIDES (i.e. a link that is in
        //two locations in the navbar) actually overrides THE SAME NODE.
        #region Equals and GetHashCode

        public override bool Equals(object obj)
        {
            // Nodes with an explicit Id compare by Id and nodes without one compare by Label.
            // Removing or overriding a node therefore matches one with the same key, even if it
            // came from another provider.
            return !string.Equals(Id, AUTO_ID)
                           ? Core.Op.Equals(this, obj, x => x.Id)
                           : Core.Op.Equals(this, obj, x => x.Label);
        }

        /// <summary>
        /// Return a hash code based on the Id or the Label depending on if 
        /// this object has been ID generated or not
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Must use the same key as Equals, or lookups in hashed collections would miss equal
            // nodes.
            return Core.Op.GetHashCode(string.Equals(Id, AUTO_ID) ? Label : Id);
        }

        #endregion Equals and GetHashCode

        /// <summary>
        /// Returns if this object has an id or label than matches the idOrLabel
        /// </summary>
        /// <param name="idOrLabel"></param>
        /// <returns></returns>
        protected internal bool MatchIdOrLabel(string idOrLabel)
        {
            // The Id match is case-sensitive but the Label match ignores case. A placeholder Id
            // can only match if the caller passes the placeholder itself.
            return string.Equals(Id, idOrLabel) || string.Equals(Label, idOrLabel, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
