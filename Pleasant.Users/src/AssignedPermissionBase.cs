/*
 * Holds the persisted state of a permission granted to a role: a string Identifier and a reference
 * to the owning role, both mapped through Castle ActiveRecord to NHibernate. The Role setter keeps
 * the link two-sided by moving this record from the old role's AssignedPermissions to the new
 * one's. RoleBase's collection handlers call back into the same setter, so either side can be
 * edited first. Both setters raise a property-change notification only when the value actually
 * changes.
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
    using System.Linq;
    using System.ComponentModel.DataAnnotations;
    using Pleasant.Watchers;
    using Castle.ActiveRecord;
    using System.Security.Permissions;
    public abstract class AssignedPermissionBase : ModellerRecordBase, IAssignedPermission
    {
        public const string IdentifierProperty = "Identifier";
        public const string RoleProperty = "Role";
        private string _identifier;
        private IRole _role;
        public AssignedPermissionBase()
        {
            PartialClassInitializer.Initialize(typeof(AssignedPermissionBase), this);
        }

        /// <summary>
        /// NHibernate reads through the getter but writes the _identifier field directly, so
        /// loading from the database raises no change notification.
        /// </summary>
        [Property(ColumnType = "String", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
        public virtual string Identifier
        {
            get
            {
                return this._identifier;
            }

            set
            {
                if (this._identifier != value)
                {
                    this._identifier = value;
                    this.NotifyPropertyChanged(AssignedPermissionBase.IdentifierProperty);
                }
            }
        }

        /// <summary>
        /// The property is typed as the interface, so Type tells NHibernate to map the RoleId
        /// column to the concrete Role entity.
        /// </summary>
        [BelongsTo("RoleId", Access = PropertyAccess.NosetterCamelcaseUnderscore, Type = typeof(Role))]
        public virtual IRole Role
        {
            get
            {
                return this._role;
            }

            set
            {
                if (!ReferenceEquals(this._role, value))
                {
                    var oldRecord = this._role;
                    // _role is set before either collection is touched: when the new role's
                    // ItemAdded handler assigns Role back to this same role, the ReferenceEquals
                    // check above ends the round trip.
                    this._role = value;

                    if (oldRecord != null)
                    {
                        // The casts require the runtime object to be an AssignedPermission, and
                        // the Contains checks skip work the collection side has already done.
                        if (oldRecord.AssignedPermissions.Contains((AssignedPermission)this))
                        {
                            oldRecord.AssignedPermissions.Remove((AssignedPermission)this);
                        }
                    }

                    if (value != null)
                    {
                        if (!value.AssignedPermissions.Contains((AssignedPermission)this))
                        {
                            value.AssignedPermissions.Add((AssignedPermission)this);
                        }
                    }

                    this.NotifyPropertyChanged(AssignedPermissionBase.RoleProperty);
                }
            }
        }

        #region Equals

        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(AssignedPermissionBase a, AssignedPermissionBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator !=(AssignedPermissionBase a, AssignedPermissionBase b)
        {
            return !(a == b);
        }
        #endregion
    }
}
