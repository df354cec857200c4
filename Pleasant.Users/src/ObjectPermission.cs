namespace Pleasant.Users
{
    /// <summary>
    /// A permission that affects how you interact with a specific object.
    /// </summary>
    public abstract class ObjectPermission : SimplePermission
    {
        private string PermissionIdentifier { get; set; }

        protected abstract string ObjectIdentifier { get; }

        /// <summary>
        /// An identifier made of the object identifier and the permission identifier.
        /// </summary>
        public override string Identifier
        {
            get
            {
                // For example, an object identifier "A1" and a permission identifier "Edit" give
                // "A1:Edit". The same permission kind on two different objects therefore never
                // compares equal.
                return ObjectIdentifier + ":" + PermissionIdentifier;
            }
        }

        private string ObjectType { get; set; }

        private string PermissionName { get; set; }

        protected abstract string ObjectName { get; }

        protected ObjectPermission(string objectType, string permissionIdentifier, string permissionName, string description)
            : base(description)
        {
            this.ObjectType = objectType;
            
            this.PermissionIdentifier = permissionIdentifier;

            this.PermissionName = permissionName;
        }
        
        /// <summary>
        /// A name that describes a particular permission like "Manage users."
        /// </summary>
        public override string Name
        {
            get
            {
                // For example, "(Role) Pharmacist: Edit", built from the object type, the object
                // name and the permission name.
                return "(" + this.ObjectType + ") " + this.ObjectName + ": " + this.PermissionName;
            }
        }
    }
}
