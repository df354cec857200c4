using System;

namespace Pleasant.Users
{
    /// <summary>
    /// A permission that is not specific to any kind of object.
    /// </summary>
    public class SimplePermission : IPermission
    {
        private string _Name;
        private string _Identifier;

        /// <summary>
        /// Constructs a new SimplePermission with the specified name and identifier.
        /// </summary>
        public SimplePermission(string identifier, string name, string description)
            : this(description)
        {
            _Name = name;
            _Identifier = identifier;
        }

        /// <summary>
        /// Constructors for derived classes.
        /// </summary>
        protected SimplePermission(string description)
        {
            Description = description;
        }
        
        /// <summary>
        /// A name that describes a particular permission like "Manage users."
        /// </summary>
        public virtual string Name
        {
            get
            {
                return _Name;
            }
        }

        /// <summary>
        /// A description of the permission.  This is what you will be shown when selecting permissions.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// The category levels the permission is listed under; none unless a derived class sets them.
        /// </summary>
        public virtual string[] Category { get; protected set; }

        /// <summary>
        /// A GUID that uniquely identifies this permission.
        /// </summary>
        public virtual string Identifier
        {
            get
            {
                return _Identifier;
            }
        }

        /// <summary>
        /// Two permissions are equal when their identifiers match, whatever their name or
        /// description. This also holds across different IPermission types.
        /// </summary>
        public override bool Equals(object obj)
        {
            IPermission p = obj as IPermission;
            if (p == null) return false;
            // This throws when this permission's Identifier is null.
            return this.Identifier.Equals(p.Identifier);
        }

        public override int GetHashCode()
        {
            // Kept in step with Equals so that Distinct and dictionaries treat equal identifiers
            // as one permission.
            return this.Identifier.GetHashCode();
        }
    }
}
