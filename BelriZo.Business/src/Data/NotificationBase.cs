/*
 * Holds a persisted notification: its name, an optional password-expiry lead time, the credential
 * object and trigger it belongs to, its actions, and four role and user lists split into
 * recipients and triggerers. Each collection is wrapped in an AutomaticObservableCollection whose
 * add and remove events push the change onto the related object's matching collection. The two
 * single references do the same through their Set methods, so both ends of each association stay
 * in step in memory. PrepareNotificationForRemoval and NeedsRemoval work off the four role and
 * user lists when deciding on and preparing for deletion.
 */
namespace BelriZo.Business.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Castle.ActiveRecord;
	using SelviTia.Support;
	using SelviTia.Support.Wpf;
	using MelveTec;

	/// <summary>
	/// Every handler and bidirectional setter casts this to Notification, so an instance that is
	/// not a Notification throws InvalidCastException the first time one of its associations
	/// changes.
	/// </summary>
	public abstract class NotificationBase : ModellerRecordBase, INotification, IAuditNamed
	{
		/// <summary>
		/// Names passed to NotifyPropertyChanged; the setters below raise it only when the new
		/// value differs from the stored one.
		/// </summary>
		public const string NameProperty = "Name";
		public const string PasswordExpireLeadTimeProperty = "PasswordExpireLeadTime";
		public const string NotifyActionsProperty = "NotifyActions";
		public const string CredentialObjectProperty = "CredentialObject";
		public const string NotificationTriggerProperty = "NotificationTrigger";
		public const string RecipientRolesProperty = "RecipientRoles";
		public const string TriggeringRolesProperty = "TriggeringRoles";
		public const string RecipientUsersProperty = "RecipientUsers";
		public const string TriggeringUsersProperty = "TriggeringUsers";

		private string _name;
		private TimeSpan? _passwordExpireLeadTime;
		private AutomaticObservableCollection<INotifyAction> _notifyActions;
		private ICredentialObject _credentialObject;
		private INotificationTrigger _notificationTrigger;
		private AutomaticObservableCollection<IRole> _recipientRoles;
		private AutomaticObservableCollection<IRole> _triggeringRoles;
		private AutomaticObservableCollection<IUser> _recipientUsers;
		private AutomaticObservableCollection<IUser> _triggeringUsers;

		public NotificationBase()
		{
			// Each list is wired to its add and remove handlers before the partial-class
			// initializer runs, so items added during initialization already update the other
			// side.
			this._notifyActions = new AutomaticObservableCollection<INotifyAction>(new ObservableList<INotifyAction>());
			this._notifyActions.ItemAdded += this.NotifyActionsItemAdded;
			this._notifyActions.ItemRemoved += this.NotifyActionsItemRemoved;
			this._recipientRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			this._recipientRoles.ItemAdded += this.RecipientRolesItemAdded;
			this._recipientRoles.ItemRemoved += this.RecipientRolesItemRemoved;
			this._triggeringRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			this._triggeringRoles.ItemAdded += this.TriggeringRolesItemAdded;
			this._triggeringRoles.ItemRemoved += this.TriggeringRolesItemRemoved;
			this._recipientUsers = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
			this._recipientUsers.ItemAdded += this.RecipientUsersItemAdded;
			this._recipientUsers.ItemRemoved += this.RecipientUsersItemRemoved;
			this._triggeringUsers = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
			this._triggeringUsers.ItemAdded += this.TriggeringUsersItemAdded;
			this._triggeringUsers.ItemRemoved += this.TriggeringUsersItemRemoved;
			PartialClassInitializer<NotificationBase>.Initialize(this);
		}

		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Name
		{
			get { return this._name; }
			set
			{
				if (this._name != value)
				{
					this._name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}

		/// <summary>
		/// Null means no lead time is set; assigning the same value, including null over null,
		/// raises no change event.
		/// </summary>
		[Property(ColumnType = "TimeSpan", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual TimeSpan? PasswordExpireLeadTime
		{
			get { return this._passwordExpireLeadTime; }
			set
			{
				if (this._passwordExpireLeadTime != value)
				{
					this._passwordExpireLeadTime = value;
					NotifyPropertyChanged(PasswordExpireLeadTimeProperty);
				}
			}
		}

		/// <summary>
		/// Private view of the raw list inside the wrapper; its setter swaps the list the wrapper
		/// holds, while the public getter keeps returning the same wrapper with its event
		/// subscriptions.
		/// </summary>
		private IObservableList<INotifyAction> NotifyActionsInternal
		{
			get { return this._notifyActions.List; }
			set { this._notifyActions.List = value; }
		}

		/// <summary>
		/// Inverse means the NotificationId column is written from the NotifyAction side, which is
		/// why NotifyActionsItemAdded sets item.Notification; Cascade Delete removes the actions
		/// together with the notification.
		/// </summary>
		[HasMany(typeof(NotifyAction), Cascade = ManyRelationCascadeEnum.Delete, ColumnKey = "NotificationId", CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.Bag, CollectionType = typeof(ObservableBagType<INotifyAction>))]
		public virtual IObservableList<INotifyAction> NotifyActions
		{
			get { return this._notifyActions; }
		}

		[BelongsTo("CredentialObjectId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(CredentialObject))]
		public virtual ICredentialObject CredentialObject
		{
			get { return this._credentialObject; }
			set { this.SetCredentialObject(value, SetOptions.Default); }
		}

		[BelongsTo("NotificationTriggerId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(NotificationTrigger))]
		public virtual INotificationTrigger NotificationTrigger
		{
			get { return this._notificationTrigger; }
			set { this.SetNotificationTrigger(value, SetOptions.Default); }
		}

		private IObservableList<IRole> RecipientRolesInternal
		{
			get { return this._recipientRoles.List; }
			set { this._recipientRoles.List = value; }
		}

		/// <summary>
		/// Inverse here, so rows in the RecipientRoles table are written from the Role end rather
		/// than from this list.
		/// </summary>
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof(Role), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", ColumnRef = "RoleId", ColumnKey = "NotificationId", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<IRole>), Table = "RecipientRoles")]
		public virtual IObservableList<IRole> RecipientRoles
		{
			get { return this._recipientRoles; }
		}

		private IObservableList<IRole> TriggeringRolesInternal
		{
			get { return this._triggeringRoles.List; }
			set { this._triggeringRoles.List = value; }
		}

		/// <summary>
		/// Unlike RecipientRoles this mapping is not inverse, so changes to this list are what get
		/// written to the TriggeringRoles table.
		/// </summary>
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof(Role), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", ColumnRef = "RoleId", ColumnKey = "NotificationId", Lazy = true, OptimisticLock = false, RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<IRole>), Table = "TriggeringRoles")]
		public virtual IObservableList<IRole> TriggeringRoles
		{
			get { return this._triggeringRoles; }
		}

		private IObservableList<IUser> RecipientUsersInternal
		{
			get { return this._recipientUsers.List; }
			set { this._recipientUsers.List = value; }
		}

		[HasAndBelongsToMany(typeof(User), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", ColumnRef = "UserId", ColumnKey = "NotificationId", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<IUser>), Table = "RecipientUsers")]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<IUser> RecipientUsers
		{
			get { return this._recipientUsers; }
		}

		private IObservableList<IUser> TriggeringUsersInternal
		{
			get { return this._triggeringUsers.List; }
			set { this._triggeringUsers.List = value; }
		}

		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof(User), CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", ColumnRef = "UserId", ColumnKey = "NotificationId", Lazy = true, OptimisticLock = false, RelationType = RelationType.IdBag, CollectionType = typeof(ObservableIdentifierBagType<IUser>), Table = "TriggeringUsers")]
		public virtual IObservableList<IUser> TriggeringUsers
		{
			get { return this._triggeringUsers; }
		}

		/// <summary>
		/// Adding an action points it back at this notification and removing it clears that
		/// reference, so the action's Notification follows which list holds it.
		/// </summary>
		private void NotifyActionsItemAdded(INotifyAction item)
		{
			item.Notification = (Notification)this;
		}

		private void NotifyActionsItemRemoved(INotifyAction item)
		{
			item.Notification = null;
		}

		/// <summary>
		/// Assigning the current value returns before anything else happens. With Bidirectional set
		/// to anything but No, including the default, this notification is also moved from the old
		/// owner's Notifications to the new owner's; the Contains checks make a repeated call a
		/// no-op instead of adding a duplicate. Passing No changes only the field, for callers
		/// already updating the other side themselves.
		/// </summary>
		public virtual void SetCredentialObject(ICredentialObject value, SetOptions options)
		{
			if (this._credentialObject != value)
			{
				var old = this._credentialObject;
				this._credentialObject = value;

				#region Make this bidirectional
				if (options.Bidirectional != BooleanOrDefault.No)
				{
					if (old != null && ((ICollection<INotification>)old.Notifications).Contains((Notification)this)) ((ICollection<INotification>)old.Notifications).Remove((Notification)this);
					if (value != null && !((ICollection<INotification>)value.Notifications).Contains((Notification)this)) ((ICollection<INotification>)value.Notifications).Add((Notification)this);
				}
				#endregion

				NotifyPropertyChanged("CredentialObject");
			}
		}

		/// <summary>
		/// Same pattern as SetCredentialObject, applied to the trigger's Notifications collection.
		/// </summary>
		public virtual void SetNotificationTrigger(INotificationTrigger value, SetOptions options)
		{
			if (this._notificationTrigger != value)
			{
				var old = this._notificationTrigger;
				this._notificationTrigger = value;

				#region Make this bidirectional
				if (options.Bidirectional != BooleanOrDefault.No)
				{
					if (old != null && ((ICollection<INotification>)old.Notifications).Contains((Notification)this)) ((ICollection<INotification>)old.Notifications).Remove((Notification)this);
					if (value != null && !((ICollection<INotification>)value.Notifications).Contains((Notification)this)) ((ICollection<INotification>)value.Notifications).Add((Notification)this);
				}
				#endregion

				NotifyPropertyChanged("NotificationTrigger");
			}
		}

		/// <summary>
		/// Mirrors a recipient role onto the role's SubscribedNotifications; the Contains checks
		/// make adds and removes idempotent, so a change already made from the role side is not
		/// applied twice.
		/// </summary>
		private void RecipientRolesItemAdded(BelriZo.Business.Data.IRole item)
		{
			if (!item.SubscribedNotifications.Contains((Notification)this)) item.SubscribedNotifications.Add((Notification)this);
		}

		private void RecipientRolesItemRemoved(BelriZo.Business.Data.IRole item)
		{
			if (item.SubscribedNotifications.Contains((Notification)this)) item.SubscribedNotifications.Remove((Notification)this);
		}

		/// <summary>
		/// Triggering roles are mirrored onto TriggeredNotifications rather than
		/// SubscribedNotifications.
		/// </summary>
		private void TriggeringRolesItemAdded(BelriZo.Business.Data.IRole item)
		{
			if (!item.TriggeredNotifications.Contains((Notification)this)) item.TriggeredNotifications.Add((Notification)this);
		}

		private void TriggeringRolesItemRemoved(BelriZo.Business.Data.IRole item)
		{
			if (item.TriggeredNotifications.Contains((Notification)this)) item.TriggeredNotifications.Remove((Notification)this);
		}

		/// <summary>
		/// Recipient users follow the same rule as recipient roles, using the user's
		/// SubscribedNotifications.
		/// </summary>
		private void RecipientUsersItemAdded(BelriZo.Business.Data.IUser item)
		{
			if (!item.SubscribedNotifications.Contains((Notification)this)) item.SubscribedNotifications.Add((Notification)this);
		}

		private void RecipientUsersItemRemoved(BelriZo.Business.Data.IUser item)
		{
			if (item.SubscribedNotifications.Contains((Notification)this)) item.SubscribedNotifications.Remove((Notification)this);
		}

		/// <summary>
		/// Triggering users follow the same rule as triggering roles, using the user's
		/// TriggeredNotifications.
		/// </summary>
		private void TriggeringUsersItemAdded(BelriZo.Business.Data.IUser item)
		{
			if (!item.TriggeredNotifications.Contains((Notification)this)) item.TriggeredNotifications.Add((Notification)this);
		}

		private void TriggeringUsersItemRemoved(BelriZo.Business.Data.IUser item)
		{
			if (item.TriggeredNotifications.Contains((Notification)this)) item.TriggeredNotifications.Remove((Notification)this);
		}

		/// <summary>
		/// Equals and == both delegate to EntityHelper.EntityReferenceEquals so the two agree;
		/// GetHashCode keeps the base implementation.
		/// </summary>
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(NotificationBase a, NotificationBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}

		/// <summary>
		/// Defined as the negation of the overloaded ==, so it goes through the same helper.
		/// </summary>
		public static bool operator !=(NotificationBase a, NotificationBase b)
		{
			return !(a == b);
		}

		/// <summary>
		/// The audit identity is the record Id, and the audit label is the current Name, which may
		/// be null.
		/// </summary>
		public virtual Guid AuditId
		{
			get { return this.Id; }
		}

		public virtual string AuditName
		{
			get { return this.Name; }
		}

		/// <summary>
		/// Detaches this notification from every role and user on both sides, saving and flushing
		/// each one inside a single DataScope. Each list is copied with ToList first, so the loop
		/// never enumerates a collection that may change while the other side is edited. Only the
		/// other ends are saved here, not this notification.
		/// </summary>
		public virtual void PrepareNotificationForRemoval()
		{
			using (var ds = new DataScope())
			{
				foreach (var x in this.RecipientRoles.ToList())
				{
					x.SubscribedNotifications.Remove(this);
					ds.Repository.SaveAndFlush(x);
				}

				foreach (var x in this.TriggeringRoles.ToList())
				{
					x.TriggeredNotifications.Remove(this);
					ds.Repository.SaveAndFlush(x);
				}

				foreach (var x in this.RecipientUsers.ToList())
				{
					x.SubscribedNotifications.Remove(this);
					ds.Repository.SaveAndFlush(x);
				}

				foreach (var x in this.TriggeringUsers.ToList())
				{
					x.TriggeredNotifications.Remove(this);
					ds.Repository.SaveAndFlush(x);
				}
			}
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so this is true when there are no recipients at all or
		/// no triggerers at all. Example: one recipient role and no triggering roles or users gives
		/// false || true, which is true; one recipient user and one triggering role gives false.
		/// </summary>
		public virtual bool NeedsRemoval()
		{
			return !this.RecipientRoles.Any() && !this.RecipientUsers.Any() || !this.TriggeringRoles.Any() && !this.TriggeringUsers.Any();
		}
	}
}
