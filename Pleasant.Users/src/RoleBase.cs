/*
 * Models a role with a name, granted permission records, parent and child roles, and users. Each
 * relation is held in an AutomaticObservableCollection whose ItemAdded and ItemRemoved events
 * update the matching collection or reference on the other entity. The constructor wires those
 * handlers, so adding or removing on either end of a relation updates both ends in memory.
 * NHibernate reaches the collections through a custom property accessor, and inverse flags decide
 * which side writes the link rows. Permissions is a lazily built view over AssignedPermissions
 * that resolves identifiers against a shared dictionary and turns later edits back into added or
 * removed AssignedPermission records.
 */
namespace Pleasant.Users
{
    using NHibernate;
    using NHibernate.Engine;
    using NHibernate.Persister.Entity;
    using NHibernate.Properties;
    using MelveTec;
    using SelviTia;
    using SelviTia.Support;
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Linq;
    using System.ComponentModel.DataAnnotations;
    using Pleasant.Watchers;
    using Pleasant.Extensions;
    using Castle.ActiveRecord;
    using System.Security.Permissions;
    using SelviTia.Support.Wpf;
    public abstract class RoleBase : ModellerRecordBase, IRole
    {
        public const string NameProperty = "Name";
        public const string AssignedPermissionsProperty = "AssignedPermissions";
        public const string ParentRolesProperty = "ParentRoles";
        public const string ChildRolesProperty = "ChildRoles";
        public const string UsersProperty = "Users";
        private string _name;
        /// <summary>
        /// Each field wraps an inner ObservableList. The wrapper is created once per instance, so
        /// the handlers subscribed in the constructor stay attached when an Internal setter swaps
        /// the inner list.
        /// </summary>
        private AutomaticObservableCollection<IAssignedPermission> _assignedPermissions = new AutomaticObservableCollection<IAssignedPermission>(new ObservableList<IAssignedPermission>());
        private AutomaticObservableCollection<IRole> _parentRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
        private AutomaticObservableCollection<IRole> _childRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
        private AutomaticObservableCollection<IUser> _users = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
        public RoleBase()
        {
            // Subscribing here, before any item is added, lets changes made through the public
            // collections reach the sync handlers below.
            this._assignedPermissions.ItemAdded += new Action<IAssignedPermission>(this.AssignedPermissionsItemAdded);
            this._assignedPermissions.ItemRemoved += new Action<IAssignedPermission>(this.AssignedPermissionsItemRemoved);
            this._parentRoles.ItemAdded += new Action<IRole>(this.ParentRolesItemAdded);
            this._parentRoles.ItemRemoved += new Action<IRole>(this.ParentRolesItemRemoved);
            this._childRoles.ItemAdded += new Action<IRole>(this.ChildRolesItemAdded);
            this._childRoles.ItemRemoved += new Action<IRole>(this.ChildRolesItemRemoved);
            this._users.ItemAdded += new Action<IUser>(this.UsersItemAdded);
            this._users.ItemRemoved += new Action<IUser>(this.UsersItemRemoved);
            PartialClassInitializer.Initialize(typeof(RoleBase), this);
        }

        [Property(ColumnType = "String", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
        public virtual string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                if (this._name != value)
                {
                    this._name = value;
                    this.NotifyPropertyChanged(RoleBase.NameProperty);
                }
            }
        }

        /// <summary>
        /// Exposes the inner list so it can be replaced without replacing the wrapper that the
        /// public AssignedPermissions property returns.
        /// </summary>
        private IObservableList<IAssignedPermission> AssignedPermissionsInternal
        {
            get
            {
                return this._assignedPermissions.List;
            }

            set
            {
                this._assignedPermissions.List = value;
            }
        }

        /// <summary>
        /// Because the mapping is inverse, the RoleId column is written from AssignedPermission's
        /// Role side, which the ItemAdded handler keeps set. AllDeleteOrphan makes NHibernate
        /// delete a permission record once it leaves this collection.
        /// </summary>
        [HasMany(typeof(AssignedPermission), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "RoleId", CustomAccess = "Pleasant.Users.UsersModelInternalPropertyAccessor, Pleasant.Users", Inverse = true, Lazy = true, RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<IAssignedPermission>))]
        public virtual IObservableList<IAssignedPermission> AssignedPermissions
        {
            get
            {
                return this._assignedPermissions;
            }
        }

        private IObservableList<IRole> ParentRolesInternal
        {
            get
            {
                return this._parentRoles.List;
            }

            set
            {
                this._parentRoles.List = value;
            }
        }

        /// <summary>
        /// ParentRoles is the inverse side of the RoleRole table, so only ChildRoles changes are
        /// written. The ParentRoles handlers mirror each change into the other role's ChildRoles so
        /// that it reaches the database. CollectionID gives each link row its own Guid Id.
        /// </summary>
        [HasAndBelongsToMany(typeof(Role), CustomAccess = "Pleasant.Users.UsersModelInternalPropertyAccessor, Pleasant.Users", ColumnRef = "ParentRoleId", ColumnKey = "ChildRoleId", Inverse = true, Lazy = true, RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<IRole>), Table = "RoleRole")]
        [CollectionID(CollectionIDType.Guid, "Id", "Guid")]
        public virtual IObservableList<IRole> ParentRoles
        {
            get
            {
                return this._parentRoles;
            }
        }

        private IObservableList<IRole> ChildRolesInternal
        {
            get
            {
                return this._childRoles.List;
            }

            set
            {
                this._childRoles.List = value;
            }
        }

        /// <summary>
        /// This is the owning side of RoleRole: a row pairs this role's id as ParentRoleId with the
        /// child's id as ChildRoleId.
        /// </summary>
        [HasAndBelongsToMany(typeof(Role), CustomAccess = "Pleasant.Users.UsersModelInternalPropertyAccessor, Pleasant.Users", ColumnRef = "ChildRoleId", ColumnKey = "ParentRoleId", Lazy = true, RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<IRole>), Table = "RoleRole")]
        [CollectionID(CollectionIDType.Guid, "Id", "Guid")]
        public virtual IObservableList<IRole> ChildRoles
        {
            get
            {
                return this._childRoles;
            }
        }

        private IObservableList<IUser> UsersInternal
        {
            get
            {
                return this._users.List;
            }

            set
            {
                this._users.List = value;
            }
        }

        /// <summary>
        /// The mapping is inverse, so NHibernate writes no UserRole rows from this side.
        /// OptimisticLock = false keeps changes to this collection from counting as a change to the
        /// role's version.
        /// </summary>
        [HasAndBelongsToMany(typeof(User), CustomAccess = "Pleasant.Users.UsersModelInternalPropertyAccessor, Pleasant.Users", ColumnRef = "UserId", ColumnKey = "RoleId", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<IUser>), Table = "UserRole")]
        [CollectionID(CollectionIDType.Guid, "Id", "Guid")]
        public virtual IObservableList<IUser> Users
        {
            get
            {
                return this._users;
            }
        }

        /// <summary>
        /// Setting Role makes this role the record's owner, and the Role setter finds the record
        /// already in this collection, so it does not add it twice.
        /// </summary>
        private void AssignedPermissionsItemAdded(IAssignedPermission item)
        {
            item.Role = (Role)this;
        }

        /// <summary>
        /// Clearing Role keeps the record's RoleId consistent with its removal from this
        /// collection.
        /// </summary>
        private void AssignedPermissionsItemRemoved(IAssignedPermission item)
        {
            item.Role = null;
        }

        /// <summary>
        /// Example: A.ParentRoles.Add(B) adds A to B.ChildRoles, which fires B's
        /// ChildRolesItemAdded with A; the Contains check there keeps B from being added to
        /// A.ParentRoles a second time.
        /// </summary>
        private void ParentRolesItemAdded(IRole item)
        {
            if (!item.ChildRoles.Contains((Role)this))
            {
                item.ChildRoles.Add((Role)this);
            }
        }

        /// <summary>
        /// Removal mirrors addition: the other role drops this role from its ChildRoles, and the
        /// check skips the call when the link is already gone.
        /// </summary>
        private void ParentRolesItemRemoved(IRole item)
        {
            if (item.ChildRoles.Contains((Role)this))
            {
                item.ChildRoles.Remove((Role)this);
            }
        }

        /// <summary>
        /// Same pattern as ParentRolesItemAdded, with the directions swapped.
        /// </summary>
        private void ChildRolesItemAdded(IRole item)
        {
            if (!item.ParentRoles.Contains((Role)this))
            {
                item.ParentRoles.Add((Role)this);
            }
        }

        private void ChildRolesItemRemoved(IRole item)
        {
            if (item.ParentRoles.Contains((Role)this))
            {
                item.ParentRoles.Remove((Role)this);
            }
        }

        /// <summary>
        /// Keeps the user's DirectRoles consistent, because this inverse side does not persist the
        /// link itself.
        /// </summary>
        private void UsersItemAdded(IUser item)
        {
            if (!item.DirectRoles.Contains((Role)this))
            {
                item.DirectRoles.Add((Role)this);
            }
        }

        private void UsersItemRemoved(IUser item)
        {
            if (item.DirectRoles.Contains((Role)this))
            {
                item.DirectRoles.Remove((Role)this);
            }
        }

        #region Equals

        /// <summary>
        /// Equals and == both delegate to EntityHelper.EntityReferenceEquals, so the two agree; !=
        /// is defined as the negation of ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(RoleBase a, RoleBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator !=(RoleBase a, RoleBase b)
        {
            return !(a == b);
        }
        #endregion
        /// <summary>
        /// Built on the first read of Permissions and then cached for the life of the instance.
        /// </summary>
        private IObservableList<IPermission> _Permissions;
        public virtual IObservableList<IPermission> Permissions
        {
            get
            {
                if (_Permissions == null)
                {
                    _Permissions = new ObservableList<IPermission>();
                    // Maps permission identifiers to IPermission objects; entries are looked up by
                    // each assigned record's Identifier.
                    var dictionary = PermissionSetupScope.AvailablePermissionsDictionary;
                    // ToList takes a snapshot because the loop removes from AssignedPermissions.
                    // Records whose identifier is unknown, or whose permission is already listed,
                    // are removed. Example: identifiers a, a, x with only a defined give
                    // Permissions = [a] and remove the second a record and the x record, which the
                    // orphan cascade then deletes.
                    foreach (var assignedPermission in AssignedPermissions.ToList())
                    {
                        if (dictionary.ContainsKey(assignedPermission.Identifier) && !_Permissions.Contains(dictionary[assignedPermission.Identifier]))
                        {
                            _Permissions.Add(dictionary[assignedPermission.Identifier]);
                        }
                        else
                        {
                            AssignedPermissions.Remove(assignedPermission);
                        }
                    }
                    // Subscribing only after the initial fill keeps that fill from creating new
                    // AssignedPermission records. From here on, edits to Permissions are written
                    // back to AssignedPermissions, but changes made straight to
                    // AssignedPermissions are not reflected here.
                    _Permissions.CollectionChanged += Permissions_CollectionChanged;
                }
                return _Permissions;
            }
        }

        /// <summary>
        /// Translates list edits into record changes. Replace runs both the remove and the add
        /// branch, Reset discards every record and rebuilds from the current Permissions, and Move
        /// matches no branch and changes nothing.
        /// </summary>
        void Permissions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove
                || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
            {
                RemoveAssignedPermissions(e.OldItems.Cast<IPermission>());
            }
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add
                || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
            {
                AddAssignedPermissions(e.NewItems.Cast<IPermission>());
            }
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                AssignedPermissions.Clear();
                AddAssignedPermissions(Permissions);
            }
        }

        void RemoveAssignedPermissions(IEnumerable<IPermission> permissions)
        {
            foreach (var permission in permissions)
            {
                // Matches by Identifier, since the records hold only the identifier string and not
                // the IPermission.
                AssignedPermissions.RemoveMatching(ap => ap.Identifier == permission.Identifier);
            }
        }
        void AddAssignedPermissions(IEnumerable<IPermission> permissions)
        {
            foreach (var permission in permissions)
            {
                // Each new record gets its Role from AssignedPermissionsItemAdded when it is
                // added, so no owner is assigned here.
                var assignedPermission = EntityFactory.Create<IAssignedPermission>();
                assignedPermission.Identifier = permission.Identifier;
                AssignedPermissions.Add(assignedPermission);
            }
        }
    }
}
