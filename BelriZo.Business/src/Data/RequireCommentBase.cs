/*
 * Models a rule record that ties a comment trigger and a credential object to the roles and users
 * that trigger it. The two single references go through SetCommentTrigger and SetCredentialObject,
 * which update the field first and then, unless told not to, move this record between the old and
 * new owners' RequireComments lists. The role and user collections are many-to-many join tables.
 * Their add and remove handlers mirror each change into the item's TriggeredRequireComments, with
 * Contains checks so neither side gets duplicates. PrepareRequireCommentForRemoval detaches the
 * record from all roles and users and saves each, and NeedsRemoval reports when none remain.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace BelriZo.Business.Data
{
    public abstract class RequireCommentBase : ModellerRecordBase, global::BelriZo.Business.Data.IRequireComment, IModellerRecordBase, global::BeltaTor.Model.IModellerRecordBase, global::Pleasant.Processing.IModellerRecordBase, global::Pleasant.Templating.IModellerRecordBase, global::Pleasant.VirtualFileSystem.IModellerRecordBase, global::MelveTec.IModellerRecordBase, global::System.ComponentModel.INotifyPropertyChanged, global::BelriZo.Business.IAuditNamed
    {
        public const string CommentTriggerProperty = "CommentTrigger";
        public const string CredentialObjectProperty = "CredentialObject";
        public const string TriggeringRolesProperty = "TriggeringRoles";
        public const string TriggeringUsersProperty = "TriggeringUsers";
        /// <summary>
        /// NHibernate writes these fields directly when loading, as the FieldCamelcaseUnderscore
        /// access in the mappings asks. Loading therefore never runs the sync logic or raises
        /// notifications; only ordinary assignments go through the Set methods.
        /// </summary>
        private global::BelriZo.Business.Data.ICommentTrigger _commentTrigger;
        private global::BelriZo.Business.Data.ICredentialObject _credentialObject;
        private global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IRole> _triggeringRoles;
        private global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IUser> _triggeringUsers;
        
        public RequireCommentBase()
        {
            // Both join collections and their handlers are wired before PartialClassInitializer
            // runs.
            _triggeringRoles = new global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IRole>(new global::SelviTia.Support.Wpf.ObservableList<global::BelriZo.Business.Data.IRole>());
            _triggeringRoles.ItemAdded += TriggeringRolesItemAdded;
            _triggeringRoles.ItemRemoved += TriggeringRolesItemRemoved;
            _triggeringUsers = new global::SelviTia.Support.Wpf.AutomaticObservableCollection<global::BelriZo.Business.Data.IUser>(new global::SelviTia.Support.Wpf.ObservableList<global::BelriZo.Business.Data.IUser>());
            _triggeringUsers.ItemAdded += TriggeringUsersItemAdded;
            _triggeringUsers.ItemRemoved += TriggeringUsersItemRemoved;
            SelviTia.Support.PartialClassInitializer<global::BelriZo.Business.Data.RequireCommentBase>.Initialize(this);
        }
        
        /// <summary>
        /// PROPERTY <c>CommentTrigger</c>
        /// </summary>
        [global::Castle.ActiveRecord.BelongsToAttribute("CommentTriggerId", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(global::BelriZo.Business.Data.CommentTrigger))]
        public virtual global::BelriZo.Business.Data.ICommentTrigger CommentTrigger
        {
            get
            {
                return this._commentTrigger;
            }
            set
            {
                // Delegates to SetCommentTrigger with SetOptions.Default. A plain property
                // assignment therefore also updates the trigger's RequireComments, unless those
                // default options carry Bidirectional set to False.
                this.SetCommentTrigger(value, global::SelviTia.Support.SetOptions.Default);
            }
        }
        
        /// <summary>
        /// PROPERTY <c>CredentialObject</c>
        /// </summary>
        [global::Castle.ActiveRecord.BelongsToAttribute("CredentialObjectId", Access=global::Castle.ActiveRecord.PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(global::BelriZo.Business.Data.CredentialObject))]
        public virtual global::BelriZo.Business.Data.ICredentialObject CredentialObject
        {
            get
            {
                return this._credentialObject;
            }
            set
            {
                this.SetCredentialObject(value, global::SelviTia.Support.SetOptions.Default);
            }
        }
        
        /// <summary>
        /// Swaps the list inside the TriggeringRoles wrapper without replacing the wrapper, so its
        /// ItemAdded and ItemRemoved handlers stay attached.
        /// </summary>
        private global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IRole> TriggeringRolesInternal
        {
            get
            {
                return _triggeringRoles.List;
            }
            set
            {
                _triggeringRoles.List = value;
            }
        }
        
        /// <summary>
        /// PROPERTY <c>TriggeringRoles</c>
        /// </summary>
        [global::Castle.ActiveRecord.HasAndBelongsToManyAttribute(typeof(global::BelriZo.Business.Data.Role), CollectionType=typeof(SelviTia.Support.Wpf.ObservableIdentifierBagType<global::BelriZo.Business.Data.IRole>), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", ColumnRef="RoleId", ColumnKey="RequireCommentId", Lazy=true, OptimisticLock=false, RelationType=global::Castle.ActiveRecord.RelationType.IdBag, Table="RequireCommentRole")]
        [global::Castle.ActiveRecord.CollectionID(global::Castle.ActiveRecord.CollectionIDType.GuidComb, "Id", "Guid")]
        public virtual global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IRole> TriggeringRoles
        {
            // Mapped to the RequireCommentRole join table as an id bag, each row getting its own
            // GuidComb Id. This collection is not inverse, so NHibernate writes the join rows from
            // this side.
            get
            {
                return _triggeringRoles;
            }
        }
        
        private global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IUser> TriggeringUsersInternal
        {
            get
            {
                return _triggeringUsers.List;
            }
            set
            {
                _triggeringUsers.List = value;
            }
        }
        
        /// <summary>
        /// PROPERTY <c>TriggeringUsers</c>
        /// </summary>
        [global::Castle.ActiveRecord.HasAndBelongsToManyAttribute(typeof(global::BelriZo.Business.Data.User), CollectionType=typeof(SelviTia.Support.Wpf.ObservableIdentifierBagType<global::BelriZo.Business.Data.IUser>), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", ColumnRef="UserId", ColumnKey="RequireCommentId", Lazy=true, OptimisticLock=false, RelationType=global::Castle.ActiveRecord.RelationType.IdBag, Table="RequireCommentUser")]
        [global::Castle.ActiveRecord.CollectionID(global::Castle.ActiveRecord.CollectionIDType.GuidComb, "Id", "Guid")]
        public virtual global::SelviTia.Support.Wpf.IObservableList<global::BelriZo.Business.Data.IUser> TriggeringUsers
        {
            // Same mapping shape as TriggeringRoles, on the RequireCommentUser table keyed by
            // RequireCommentId and UserId.
            get
            {
                return _triggeringUsers;
            }
        }
        
        #region Methods
        
        /// <summary>
        /// Sets the {0:e}.
        /// 
        /// For 1:n relations sets the owner there.
        /// 
        /// For 1:1 relations picks either side that doesn't specify a bidirectional mode of "RequireBidirectional" or "BidirectionalControl"
        /// and sets it there.
        /// </summary>
        public virtual void SetCommentTrigger(global::BelriZo.Business.Data.ICommentTrigger value, global::SelviTia.Support.SetOptions options)
        {
            // Returns early when the reference is unchanged. The field is updated before either
            // list is touched, so a call back into this setter from the other side stops here.
            if ((this._commentTrigger != value))
            {
                // The old owner is kept so it can be detached after the field moves.
                global::BelriZo.Business.Data.ICommentTrigger oldValue = this._commentTrigger;
                this._commentTrigger = value;
                // Only an explicit False in options skips the other side; any other value syncs.
                if ((options.Bidirectional != global::SelviTia.Support.BooleanOrDefault.False))
                {
                    // Worked case: moving from trigger A to trigger B removes this record from
                    // A.RequireComments if present, adds it to B.RequireComments if absent, then
                    // raises CommentTrigger once. Setting null runs only the removal.
                    if (((oldValue != default(object))
                                && oldValue.RequireComments.Contains(((global::BelriZo.Business.Data.RequireComment)this))))
                    {
                        // The cast assumes this instance is a RequireComment; another subclass
                        // would throw InvalidCastException.
                        oldValue.RequireComments.Remove(((global::BelriZo.Business.Data.RequireComment)this));
                    }
                    if (((value != default(object))
                                && !value.RequireComments.Contains(((global::BelriZo.Business.Data.RequireComment)this))))
                    {
                        value.RequireComments.Add(((global::BelriZo.Business.Data.RequireComment)this));
                    }
                }
                // Raised after any list updates, so listeners see both sides already linked.
                this.NotifyPropertyChanged(CommentTriggerProperty);
            }
        }
        
        /// <summary>
        /// Sets the {0:e}.
        /// 
        /// For 1:n relations sets the owner there.
        /// 
        /// For 1:1 relations picks either side that doesn't specify a bidirectional mode of "RequireBidirectional" or "BidirectionalControl"
        /// and sets it there.
        /// </summary>
        public virtual void SetCredentialObject(global::BelriZo.Business.Data.ICredentialObject value, global::SelviTia.Support.SetOptions options)
        {
            // Same flow as SetCommentTrigger, against the credential object's RequireComments
            // list.
            if ((this._credentialObject != value))
            {
                global::BelriZo.Business.Data.ICredentialObject oldValue = this._credentialObject;
                this._credentialObject = value;
                if ((options.Bidirectional != global::SelviTia.Support.BooleanOrDefault.False))
                {
                    if (((oldValue != default(object))
                                && oldValue.RequireComments.Contains(((global::BelriZo.Business.Data.RequireComment)this))))
                    {
                        oldValue.RequireComments.Remove(((global::BelriZo.Business.Data.RequireComment)this));
                    }
                    if (((value != default(object))
                                && !value.RequireComments.Contains(((global::BelriZo.Business.Data.RequireComment)this))))
                    {
                        value.RequireComments.Add(((global::BelriZo.Business.Data.RequireComment)this));
                    }
                }
                this.NotifyPropertyChanged(CredentialObjectProperty);
            }
        }
        
        /// <summary>
        /// Mirrors an added role into its TriggeredRequireComments. The Contains guard skips the
        /// add when the role already lists this record, so a handler on the role side that mirrors
        /// back cannot loop or duplicate it.
        /// </summary>
        private void TriggeringRolesItemAdded(global::BelriZo.Business.Data.IRole item)
        {
            if ((item.TriggeredRequireComments.Contains(((global::BelriZo.Business.Data.RequireComment)this)) == false))
            {
                item.TriggeredRequireComments.Add(((global::BelriZo.Business.Data.RequireComment)this));
            }
        }
        
        /// <summary>
        /// Removal counterpart; it touches the role's list only when this record is in it.
        /// </summary>
        private void TriggeringRolesItemRemoved(global::BelriZo.Business.Data.IRole item)
        {
            if (item.TriggeredRequireComments.Contains(((global::BelriZo.Business.Data.RequireComment)this)))
            {
                item.TriggeredRequireComments.Remove(((global::BelriZo.Business.Data.RequireComment)this));
            }
        }
        
        /// <summary>
        /// Same mirroring as for roles, on the user's TriggeredRequireComments.
        /// </summary>
        private void TriggeringUsersItemAdded(global::BelriZo.Business.Data.IUser item)
        {
            if ((item.TriggeredRequireComments.Contains(((global::BelriZo.Business.Data.RequireComment)this)) == false))
            {
                item.TriggeredRequireComments.Add(((global::BelriZo.Business.Data.RequireComment)this));
            }
        }
        
        private void TriggeringUsersItemRemoved(global::BelriZo.Business.Data.IUser item)
        {
            if (item.TriggeredRequireComments.Contains(((global::BelriZo.Business.Data.RequireComment)this)))
            {
                item.TriggeredRequireComments.Remove(((global::BelriZo.Business.Data.RequireComment)this));
            }
        }
        
        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>A value indicating whether the current object and the other object reference the same object.</returns>
        public override bool Equals(object obj)
        {
            // Equality is decided by EntityHelper while GetHashCode below stays on the base
            // implementation; keep them consistent if either changes.
            return EntityHelper.EntityReferenceEquals(this, obj);
        }
        
        /// <summary>
        /// Gets then hash code of the current object.
        /// </summary>
        /// <returns>The hash code of the current object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="a">First object.</param>
        /// <param name="b">Second object.</param>
        /// <returns>A value indicating whether both objects reference the same object.</returns>
        public static bool operator == (global::BelriZo.Business.Data.RequireCommentBase a, global::BelriZo.Business.Data.RequireCommentBase b)
        {
            // Static and chosen by compile-time type, so comparing through IRequireComment
            // variables bypasses this operator.
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Performs reference equality check.
        /// </summary>
        /// <param name="a">First object.</param>
        /// <param name="b">Second object.</param>
        /// <returns>A value indicating whether both objects reference different objects.</returns>
        public static bool operator != (global::BelriZo.Business.Data.RequireCommentBase a, global::BelriZo.Business.Data.RequireCommentBase b)
        {
            return !(a == b);
        }
        
        #endregion
        
        public virtual System.Guid AuditId
        {
            get
            {
                // Exposes the inherited Id for audit use.
                return Id;
            }
        }
        
        public virtual string AuditName
        {
            get
            {
                // Requires CommentTrigger to be set; with a null trigger this throws
                // NullReferenceException rather than returning a name.
                return this.CommentTrigger.Name;
            }
        }
        
        /// <summary>
        /// Detaches this record from every role and user that triggers it. Each changed role or
        /// user is saved and flushed at once, all inside one DataScope that is disposed when both
        /// loops end.
        /// </summary>
        public virtual void PrepareRequireCommentForRemoval()
        {
            using (global::MelveTec.DataScope dataScope = new global::MelveTec.DataScope())
            {
                // Iterates a ToList snapshot, so the loop keeps working even if removing from the
                // role's list also changes TriggeringRoles.
                foreach (global::BelriZo.Business.Data.IRole tempRole in TriggeringRoles.ToList())
                {
                    tempRole.TriggeredRequireComments.Remove(this);
                    // Flushed one role at a time rather than once at the end.
                    dataScope.Repository.SaveAndFlush(tempRole);
                }
                // Users are handled after roles, in the same way.
                foreach (global::BelriZo.Business.Data.IUser tempUser in TriggeringUsers.ToList())
                {
                    tempUser.TriggeredRequireComments.Remove(this);
                    dataScope.Repository.SaveAndFlush(tempUser);
                }
            }
        }
        
        public virtual bool NeedsRemoval()
        {
            // True only when both collections are empty, for example 0 roles and 0 users. A single
            // role makes it false without reading users, since && stops early. Enumerating a lazy
            // collection loads it.
            return (!TriggeringRoles.Any() && !TriggeringUsers.Any());
        }
    }
}
