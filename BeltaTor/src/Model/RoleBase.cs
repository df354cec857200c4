/*
 * A persisted role entity, mapped through Castle ActiveRecord attributes, holding a name, stored
 * permission text, a policy priority, an owning directory and policy, and many-to-many links to
 * parent roles, child roles and users. The constructor wraps each link collection in an
 * AutomaticObservableCollection and hooks handlers that mirror every add or remove onto the other
 * end, so both sides of a link stay in step in memory. Permissions live as one string in
 * PermissionData and are read and written through a PermissionsHydrator bound to that property.
 * Every setter raises a change notification only when the value actually differs.
 */
namespace BeltaTor.Model
{
    using Castle.ActiveRecord;
    using LinqKit;
    using Pleasant.Authorization;
    using Pleasant.Extensions;
    using Pleasant.Watchers;
    using SelviTia.Support;
    using SelviTia.Support.Wpf;
    using System;
    using System.ComponentModel;
    using System.Linq;

    public abstract class RoleBase : ModellerRecordBase, IRole, IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        private string _name;
        private string _permissionData;
        private int _policyPriority;
        private string _uniqueDirectoryId;
        private IUserDirectory _directory;
        private IUserPolicy _policy;
        private AutomaticObservableCollection<IRole> _parentRoles;
        private AutomaticObservableCollection<IRole> _childRoles;
        private AutomaticObservableCollection<IUser> _directUsers;
        /// <summary>
        /// Created in Initialize with a getter and setter over PermissionData, so every permission
        /// call below reads and rewrites that one string; it is unset until Initialize has run.
        /// </summary>
        protected PermissionsHydrator PermissionsHydrator;

        public RoleBase()
        {
            this._parentRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
            this._parentRoles.ItemAdded += new Action<IRole>(this.ParentRolesItemAdded);
            this._parentRoles.ItemRemoved += new Action<IRole>(this.ParentRolesItemRemoved);
            this._childRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
            this._childRoles.ItemAdded += new Action<IRole>(this.ChildRolesItemAdded);
            this._childRoles.ItemRemoved += new Action<IRole>(this.ChildRolesItemRemoved);
            this._directUsers = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
            this._directUsers.ItemAdded += new Action<IUser>(this.DirectUsersItemAdded);
            this._directUsers.ItemRemoved += new Action<IUser>(this.DirectUsersItemRemoved);
            // Runs last, after the collections and handlers exist; Initialize carries the
            // PartialClassInitializer attribute and is what sets PermissionsHydrator.
            PartialClassInitializer<RoleBase>.Initialize(this);
        }

        /// <summary>
        /// The Contains guard keeps the mirror from adding a second copy and stops the handlers
        /// bouncing between the two roles once both sides already hold the link.
        /// </summary>
        private void ChildRolesItemAdded(IRole item)
        {
            if (!item.ParentRoles.Contains(this))
            {
                item.ParentRoles.Add(this);
            }
        }

        private void ChildRolesItemRemoved(IRole item)
        {
            if (item.ParentRoles.Contains(this))
            {
                item.ParentRoles.Remove(this);
            }
        }

        /// <summary>
        /// Evaluates the shared expression on Role in memory through LinqKit's Invoke, so this
        /// method and Role.DirectoryQualifiedNameExpr give the same answer.
        /// </summary>
        public virtual string DirectoryQualifiedName()
        {
            return Role.DirectoryQualifiedNameExpr.Invoke(this);
        }

        /// <summary>
        /// Keeps the user's DirectRoles in step with this role's DirectUsers; DirectUsers is the
        /// inverse mapping, so the link is saved only once the user side also holds it.
        /// </summary>
        private void DirectUsersItemAdded(IUser item)
        {
            if (!item.DirectRoles.Contains(this))
            {
                item.DirectRoles.Add(this);
            }
        }

        private void DirectUsersItemRemoved(IUser item)
        {
            if (item.DirectRoles.Contains(this))
            {
                item.DirectRoles.Remove(this);
            }
        }

        /// <summary>
        /// Equality is settled by EntityHelper.EntityReferenceEquals, which the == and != operators
        /// also use.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public virtual void AddPermission(Permission permission)
        {
            this.PermissionsHydrator.Add(permission);
        }

        public virtual void AddPermission(string permissionIdentifier)
        {
            this.PermissionsHydrator.Add(permissionIdentifier);
        }

        public virtual void ClearPermissions()
        {
            this.PermissionsHydrator.Clear();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public virtual System.Collections.Generic.IEnumerable<Permission> GetDirectPermissions()
        {
            return this.PermissionsHydrator.Data;
        }

        /// <summary>
        /// Checks only this role's own permissions, not those reached through parent roles, and
        /// matches by Identifier, so a different Permission object with the same identifier counts
        /// as present.
        /// </summary>
        public virtual bool HasPermission(Permission permission)
        {
            if (permission == null)
            {
                throw new ArgumentNullException("permission");
            }
            return this.GetDirectPermissions().Any<Permission>(x => x.Identifier == permission.Identifier);
        }

        [PartialClassInitializer]
        protected virtual void Initialize()
        {
            this.PermissionsHydrator = new PermissionsHydrator(() => this.PermissionData, x => this.PermissionData = x);
        }

        public virtual bool IsDisconnected()
        {
            return Role.IsDisconnectedExpr.Invoke(this);
        }

        private void ParentRolesItemAdded(IRole item)
        {
            if (!item.ChildRoles.Contains(this))
            {
                item.ChildRoles.Add(this);
            }
        }

        private void ParentRolesItemRemoved(IRole item)
        {
            if (item.ChildRoles.Contains(this))
            {
                item.ChildRoles.Remove(this);
            }
        }

        public virtual void RemovePermission(Permission permission)
        {
            this.PermissionsHydrator.Remove(permission);
        }

        public virtual void RemovePermission(string permissionIdentifier)
        {
            this.PermissionsHydrator.Remove(permissionIdentifier);
        }

        /// <summary>
        /// When the directory changes and Bidirectional is True or left unset, the role is removed
        /// from the old directory's Roles and added to the new one's. The casts to Role need this
        /// object to be a Role at run time, or they throw InvalidCastException. The notification
        /// fires whether or not the other side was updated.
        /// </summary>
        public virtual void SetDirectory(IUserDirectory value, SetOptions options)
        {
            if (this._directory != value)
            {
                // Kept before overwriting the field so the role can be taken out of the previous
                // directory's collection.
                IUserDirectory oldValue = this._directory;
                this._directory = value;
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if ((oldValue != null) && oldValue.Roles.Contains((Role)this))
                    {
                        oldValue.Roles.Remove((Role)this);
                    }
                    if ((value != null) && !value.Roles.Contains((Role)this))
                    {
                        value.Roles.Add((Role)this);
                    }
                }
                this.NotifyPropertyChanged("Directory");
            }
        }

        /// <summary>
        /// Sets the field and notifies just as the Policy setter does, touching nothing on the
        /// policy's side.
        /// </summary>
        public virtual void SetPolicy(IUserPolicy value, SetOptions options)
        {
            if (this._policy != value)
            {
                this._policy = value;
                this.NotifyPropertyChanged("Policy");
            }
        }

        /// <summary>
        /// Routes through EntityHelper.EntityReferenceEquals instead of comparing references
        /// directly.
        /// </summary>
        public static bool operator ==(RoleBase a, RoleBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator !=(RoleBase a, RoleBase b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Name shares the NameAndDirectory unique key with the Directory column, so two roles in
        /// one directory cannot share a name; the column is non-null and defaults to "unnamed".
        /// </summary>
        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, UniqueKey="NameAndDirectory", Default="unnamed")]
        public virtual string Name
        {
            get => 
                this._name;
            set
            {
                if (this._name != value)
                {
                    this._name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        [BelongsTo("PolicyId", Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(UserPolicy))]
        public virtual IUserPolicy Policy
        {
            get => 
                this._policy;
            set
            {
                if (this._policy != value)
                {
                    this._policy = value;
                    this.NotifyPropertyChanged("Policy");
                }
            }
        }

        /// <summary>
        /// Stored as a character large object, since the whole permission set is held in this one
        /// text value and rewritten by the hydrator on each add, remove or clear.
        /// </summary>
        [Property(ColumnType="StringClob", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string PermissionData
        {
            get => 
                this._permissionData;
            set
            {
                if (this._permissionData != value)
                {
                    this._permissionData = value;
                    this.NotifyPropertyChanged("PermissionData");
                }
            }
        }

        /// <summary>
        /// Non-null column defaulting to 0.
        /// </summary>
        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="0")]
        public virtual int PolicyPriority
        {
            get => 
                this._policyPriority;
            set
            {
                if (this._policyPriority != value)
                {
                    this._policyPriority = value;
                    this.NotifyPropertyChanged("PolicyPriority");
                }
            }
        }

        /// <summary>
        /// Exposes the inner list; assigning it swaps the backing list while the wrapper and the
        /// handlers hooked in the constructor stay in place.
        /// </summary>
        private SelviTia.Support.Wpf.IObservableList<IRole> ParentRolesInternal
        {
            get => 
                this._parentRoles.List;
            set => 
                this._parentRoles.List = value;
        }

        /// <summary>
        /// Links are rows in RoleToRole, with ChildRoleId holding this role's id and ParentRoleId
        /// the parent's. This side is not inverse, so it is the side whose changes are written to
        /// the table. Each row gets its own GuidComb key in column Id, as the id-bag relation type
        /// requires.
        /// </summary>
        [HasAndBelongsToMany(typeof(Role), ColumnKey="ChildRoleId", Table="RoleToRole", ColumnRef="ParentRoleId", Lazy=true, CustomAccess="BeltaTor.Model.IdentityModelInternalPropertyAccessor, BeltaTor", CollectionType=typeof(ObservableIdentifierBagType<IRole>), RelationType=RelationType.IdBag, OptimisticLock=false), CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
        public virtual SelviTia.Support.Wpf.IObservableList<IRole> ParentRoles =>
            this._parentRoles;

        private SelviTia.Support.Wpf.IObservableList<IRole> ChildRolesInternal
        {
            get => 
                this._childRoles.List;
            set => 
                this._childRoles.List = value;
        }

        /// <summary>
        /// Same RoleToRole table seen from the parent's side and marked Inverse, so edits here are
        /// saved only through the child's ParentRoles, which the mirroring handlers keep in step.
        /// </summary>
        [HasAndBelongsToMany(typeof(Role), ColumnKey="ParentRoleId", Table="RoleToRole", ColumnRef="ChildRoleId", Lazy=true, Inverse=true, CustomAccess="BeltaTor.Model.IdentityModelInternalPropertyAccessor, BeltaTor", CollectionType=typeof(ObservableIdentifierBagType<IRole>), RelationType=RelationType.IdBag, OptimisticLock=false), CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
        public virtual SelviTia.Support.Wpf.IObservableList<IRole> ChildRoles =>
            this._childRoles;

        /// <summary>
        /// The setter always goes through SetDirectory with SetOptions.Default, so whether
        /// assigning here also updates the directory's Roles depends on that default's
        /// Bidirectional value.
        /// </summary>
        [BelongsTo("DirectoryId", Access=PropertyAccess.FieldCamelcaseUnderscore, UniqueKey="NameAndDirectory", Type=typeof(UserDirectory))]
        public virtual IUserDirectory Directory
        {
            get => 
                this._directory;
            set => 
                this.SetDirectory(value, SetOptions.Default);
        }

        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string UniqueDirectoryId
        {
            get => 
                this._uniqueDirectoryId;
            set
            {
                if (this._uniqueDirectoryId != value)
                {
                    this._uniqueDirectoryId = value;
                    this.NotifyPropertyChanged("UniqueDirectoryId");
                }
            }
        }

        private SelviTia.Support.Wpf.IObservableList<IUser> DirectUsersInternal
        {
            get => 
                this._directUsers.List;
            set => 
                this._directUsers.List = value;
        }

        /// <summary>
        /// Rows live in UserToRole keyed by RoleId; this side is inverse, so the user's side of the
        /// link is what gets persisted.
        /// </summary>
        [CollectionID(CollectionIDType.GuidComb, "Id", "Guid"), HasAndBelongsToMany(typeof(User), ColumnKey="RoleId", Table="UserToRole", ColumnRef="UserId", Lazy=true, Inverse=true, CustomAccess="BeltaTor.Model.IdentityModelInternalPropertyAccessor, BeltaTor", CollectionType=typeof(ObservableIdentifierBagType<IUser>), RelationType=RelationType.IdBag, OptimisticLock=false)]
        public virtual SelviTia.Support.Wpf.IObservableList<IUser> DirectUsers =>
            this._directUsers;
    }
}
