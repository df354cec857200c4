/*
 * Holds the persisted state shared by credential records: scalar properties mapped through Castle
 * ActiveRecord, child collections, the ancestor and descendant hierarchy, and tags. Each scalar
 * setter raises a change notification only when the value actually differs. Child collections are
 * wrapped in AutomaticObservableCollection, whose add and remove handlers keep each child's
 * back-reference, or a tag's reverse list, in step with this side. Permission queries start from
 * the parent's access unless inheritance is blocked, then merge in the access rows matching a
 * user, its direct roles or those roles' child roles. The constructor wires every handler before
 * the partial initializer seeds the ancestor lists with the object itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using Pleasant.Extensions;
using Pleasant.IO;
using Pleasant.Watchers;
using SelviTia.Support;
using SelviTia.Support.UserTypes;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	public abstract class CredentialObjectBase : ModellerRecordBase, ICredentialObject, IModellerRecordBase, IAuditNamed
	{
		/// <summary>
		/// Property-name constants passed to NotifyPropertyChanged, so listeners can compare
		/// against them instead of repeating string literals.
		/// </summary>
		public const string CreatedProperty = "Created";
		public const string ExpiresProperty = "Expires";
		public const string ModifiedProperty = "Modified";
		public const string NameProperty = "Name";
		public const string NotesProperty = "Notes";
		public const string PermissionInheritanceBlockedProperty = "PermissionInheritanceBlocked";
		public const string ProxyPlaceholderPasswordProperty = "ProxyPlaceholderPassword";
		public const string ProxyPlaceholderUsernameProperty = "ProxyPlaceholderUsername";
		public const string UniqueIdentifierProperty = "UniqueIdentifier";
		public const string AccessRowsProperty = "AccessRows";
		public const string CustomFieldsProperty = "CustomFields";
		public const string FileAttachmentsProperty = "FileAttachments";
		public const string NotificationsProperty = "Notifications";
		public const string NotifyActionsProperty = "NotifyActions";
		public const string RequireCommentsProperty = "RequireComments";
		public const string ScheduledCredentialHostProperty = "ScheduledCredentialHost";		
		public const string DescendantsProperty = "Descendants";
		public const string VisibleDescendantsProperty = "VisibleDescendants";		
		public const string AncestorsProperty = "Ancestors";		
		public const string VisibleAncestorsProperty = "VisibleAncestors";
		public const string TagsProperty = "Tags";
		private DateTimeOffset _created ;
		private DateTimeOffset? _expires ;
		private DateTimeOffset _modified ;
		private string _name ;
		private string _notes ;
		/// <summary>
		/// Matches the column default of false, so a new object inherits permissions until this is
		/// set.
		/// </summary>
		private bool _permissionInheritanceBlocked = false;
		private string _proxyPlaceholderPassword ;
		private string _proxyPlaceholderUsername ;
		private string _uniqueIdentifier ;
		private AutomaticObservableCollection<IAccessRow> _accessRows ;
		private AutomaticObservableCollection<ICustomField> _customFields ;
		private AutomaticObservableCollection<IFileAttachment> _fileAttachments ;
		private AutomaticObservableCollection<INotification> _notifications ;
		private AutomaticObservableCollection<INotifyAction> _notifyActions ;
		private AutomaticObservableCollection<IRequireComment> _requireComments ;
		private ICredentialHost _scheduledCredentialHost ;
		private AutomaticObservableCollection<ITag> _tags ;
		/// <summary>
		/// The four hierarchy lists are created here at declaration, so Initialize can add to them
		/// from the constructor.
		/// </summary>
		private IObservableList<ICredentialObject> _descendants = new ObservableList<ICredentialObject>();
		private IObservableList<ICredentialObject> _visibleDescendants = new ObservableList<ICredentialObject>();		
		private IObservableList<ICredentialObject> _ancestors = new ObservableList<ICredentialObject>();		
		private IObservableList<ICredentialObject> _visibleAncestors = new ObservableList<ICredentialObject>();
	    /// <summary>
	    /// When null, AuditName falls back to FullPath; SetAuditName overrides it.
	    /// </summary>
	    private string _auditName;

		/// <summary>
		/// Each child collection gets its add and remove handlers before PartialClassInitializer
		/// runs, so anything the initializer adds already goes through wired collections.
		/// </summary>
		public CredentialObjectBase()
		{
			_accessRows = new AutomaticObservableCollection<IAccessRow>(new ObservableList<IAccessRow>());
			_accessRows.ItemAdded += AccessRowsItemAdded;
			_accessRows.ItemRemoved += AccessRowsItemRemoved;
			_customFields = new AutomaticObservableCollection<ICustomField>(new ObservableList<ICustomField>());
			_customFields.ItemAdded += CustomFieldsItemAdded;
			_customFields.ItemRemoved += CustomFieldsItemRemoved;
			_fileAttachments = new AutomaticObservableCollection<IFileAttachment>(new ObservableList<IFileAttachment>());
			_fileAttachments.ItemAdded += FileAttachmentsItemAdded;
			_fileAttachments.ItemRemoved += FileAttachmentsItemRemoved;
			_notifications = new AutomaticObservableCollection<INotification>(new ObservableList<INotification>());
			_notifications.ItemAdded += NotificationsItemAdded;
			_notifications.ItemRemoved += NotificationsItemRemoved;
			_notifyActions = new AutomaticObservableCollection<INotifyAction>(new ObservableList<INotifyAction>());
			_notifyActions.ItemAdded += NotifyActionsItemAdded;
			_notifyActions.ItemRemoved += NotifyActionsItemRemoved;
			_requireComments = new AutomaticObservableCollection<IRequireComment>(new ObservableList<IRequireComment>());
			_requireComments.ItemAdded += RequireCommentsItemAdded;
			_requireComments.ItemRemoved += RequireCommentsItemRemoved;
			_tags = new AutomaticObservableCollection<ITag>(new ObservableList<ITag>());
			_tags.ItemAdded += TagsItemAdded;
			_tags.ItemRemoved += TagsItemRemoved;
			PartialClassInitializer<CredentialObjectBase>.Initialize(this);
		}

		/// <summary>
		/// Stored through a UTC user type; like every scalar setter here, it compares first and
		/// notifies only on a real change.
		/// </summary>
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual DateTimeOffset Created
		{
			get { return _created; }
			set
			{
				if (_created != value)
				{
					_created = value;
					NotifyPropertyChanged(CreatedProperty);
				}
			}
		}
		
		/// <summary>
		/// Nullable in both the type and the column, so an object may have no expiry.
		/// </summary>
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = false)]
		public virtual DateTimeOffset? Expires
		{
			get { return _expires; }
			set
			{
				if (_expires != value)
				{
					_expires = value;
					NotifyPropertyChanged(ExpiresProperty);
				}
			}
		}
		
		[Property(ColumnType = "SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual DateTimeOffset Modified
		{
			get { return _modified; }
			set
			{
				if (_modified != value)
				{
					_modified = value;
					NotifyPropertyChanged(ModifiedProperty);
				}
			}
		}
		/// <summary>
		/// Marked NotNull for the column, while this setter itself accepts null without a check.
		/// </summary>
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true)]
		public virtual string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					NotifyPropertyChanged(NameProperty);
				}
			}
		}
		
		[Property(ColumnType = "StringClob", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = false)]
		public virtual string Notes
		{
			get { return _notes; }
			set
			{
				if (_notes != value)
				{
					_notes = value;
					NotifyPropertyChanged(NotesProperty);
				}
			}
		}

		/// <summary>
		/// Overridden in CredentialObject to trigger recalculation of blocking ancestors after the
		/// value is stored.
		/// </summary>
		[Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, Default = "false")]
		public virtual bool PermissionInheritanceBlocked
		{
			get { return _permissionInheritanceBlocked; }
			set
			{
				if (_permissionInheritanceBlocked != value)
				{
					_permissionInheritanceBlocked = value;
					NotifyPropertyChanged(PermissionInheritanceBlockedProperty);
				}
			}
		}
		
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = false)]
		public virtual string ProxyPlaceholderPassword
		{
			get { return _proxyPlaceholderPassword; }
			set
			{
				if (_proxyPlaceholderPassword != value)
				{
					_proxyPlaceholderPassword = value;
					NotifyPropertyChanged(ProxyPlaceholderPasswordProperty);
				}
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = false)]
		public virtual string ProxyPlaceholderUsername
		{
			get { return _proxyPlaceholderUsername; }
			set
			{
				if (_proxyPlaceholderUsername != value)
				{
					_proxyPlaceholderUsername = value;
					NotifyPropertyChanged(ProxyPlaceholderUsernameProperty);
				}
			}
		}

		/// <summary>
		/// The mapping adds a unique constraint, so two records cannot share a non-null identifier
		/// in the database.
		/// </summary>
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = false, Unique = true)]
		public virtual string UniqueIdentifier
		{
			get { return _uniqueIdentifier; }
			set
			{
				if (_uniqueIdentifier != value)
				{
					_uniqueIdentifier = value;
					NotifyPropertyChanged(UniqueIdentifierProperty);
				}
			}
		}
		
		/// <summary>
		/// Reading or writing replaces only the list inside the wrapper, so the public AccessRows
		/// object and the handlers attached in the constructor survive a list swap.
		/// </summary>
		private IObservableList<IAccessRow> AccessRowsInternal
		{
			get { return _accessRows.List; }
			set { _accessRows.List = value; }
		}
		
		/// <summary>
		/// Inverse means the foreign key is written from each row's CredentialObject reference,
		/// which the add handler sets; deleting this object cascades to its rows, but removing a
		/// row from the list does not delete it.
		/// </summary>
		[HasMany(typeof(AccessRow), ColumnKey = "CredentialObjectId", CollectionType = typeof(ObservableBagType<IAccessRow>), RelationType = RelationType.Bag, Lazy = true, Inverse = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Cascade = ManyRelationCascadeEnum.Delete)]
		public virtual IObservableList<IAccessRow> AccessRows
		{
			get { return _accessRows; }
		}
		
		private IObservableList<ICustomField> CustomFieldsInternal
		{
			get { return _customFields.List; }
			set { _customFields.List = value; }
		}
		
		/// <summary>
		/// AllDeleteOrphan also deletes a custom field once it is removed from this collection,
		/// unlike AccessRows, NotifyActions and RequireComments, which only cascade Delete.
		/// </summary>
		[HasMany(typeof(CustomField), ColumnKey = "CredentialObjectId", CollectionType = typeof(ObservableBagType<ICustomField>), RelationType = RelationType.Bag, Lazy = true, Inverse = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Cascade = ManyRelationCascadeEnum.AllDeleteOrphan)]
		public virtual IObservableList<ICustomField> CustomFields
		{
			get { return _customFields; }
		}
		
		private IObservableList<IFileAttachment> FileAttachmentsInternal
		{
			get { return _fileAttachments.List; }
			set { _fileAttachments.List = value; }
		}
		
		[HasMany(typeof(FileAttachment), ColumnKey = "CredentialObjectId", CollectionType = typeof(ObservableBagType<IFileAttachment>), RelationType = RelationType.Bag, Lazy = true, Inverse = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Cascade = ManyRelationCascadeEnum.AllDeleteOrphan)]
		public virtual IObservableList<IFileAttachment> FileAttachments
		{
			get { return _fileAttachments; }
		}
		
		private IObservableList<INotification> NotificationsInternal
		{
			get { return _notifications.List; }
			set { _notifications.List = value; }
		}
		
		[HasMany(typeof(Notification), ColumnKey = "CredentialObjectId", CollectionType = typeof(ObservableBagType<INotification>), RelationType = RelationType.Bag, Lazy = true, Inverse = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Cascade = ManyRelationCascadeEnum.AllDeleteOrphan)]
		public virtual IObservableList<INotification> Notifications
		{
			get { return _notifications; }
		}
		
		private IObservableList<INotifyAction> NotifyActionsInternal
		{
			get { return _notifyActions.List; }
			set { _notifyActions.List = value; }
		}
		
		/// <summary>
		/// Cascade is Delete only, so a notify action removed from the list stays in the database
		/// with its back-reference cleared.
		/// </summary>
		[HasMany(typeof(NotifyAction), ColumnKey = "CredentialObjectId", CollectionType = typeof(ObservableBagType<INotifyAction>), RelationType = RelationType.Bag, Lazy = true, Inverse = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Cascade = ManyRelationCascadeEnum.Delete)]
		public virtual IObservableList<INotifyAction> NotifyActions
		{
			get { return _notifyActions; }
		}
		
		private IObservableList<IRequireComment> RequireCommentsInternal
		{
			get { return _requireComments.List; }
			set { _requireComments.List = value; }
		}
		
		[HasMany(typeof(RequireComment), ColumnKey = "CredentialObjectId", CollectionType = typeof(ObservableBagType<IRequireComment>), RelationType = RelationType.Bag, Lazy = true, Inverse = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Cascade = ManyRelationCascadeEnum.Delete)]
		public virtual IObservableList<IRequireComment> RequireComments
		{
			get { return _requireComments; }
		}
		


		/// <summary>
		/// Setting this property goes through SetScheduledCredentialHost with default options,
		/// which also updates the host's ScheduledCredentialObjects.
		/// </summary>
		[BelongsTo("ScheduledCredentialHostId", Type = typeof(CredentialHost), Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual ICredentialHost ScheduledCredentialHost
		{
			get { return _scheduledCredentialHost; }
			set { SetScheduledCredentialHost(value, SetOptions.Default); }
		}

		/// <summary>
		/// Inverse reading of the CredentialAncestors join table; rows in that table are written
		/// through the owning Ancestors side.
		/// </summary>
		[HasAndBelongsToMany(typeof (CredentialObject), ColumnRef = "DescendantId", ColumnKey = "AncestorId", CollectionType = typeof (ObservableIdentifierBagType<ICredentialObject>), RelationType = RelationType.IdBag, Table = "CredentialAncestors", Inverse = true, Lazy = true, OptimisticLock = false, Access = PropertyAccess.FieldCamelcaseUnderscore)]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredentialObject> Descendants
		{
			get { return _descendants; }
		}
		
		/// <summary>
		/// Same inverse arrangement as Descendants, but over the VisibleCredentialAncestors table.
		/// </summary>
		[HasAndBelongsToMany(typeof (CredentialObject), ColumnRef = "DescendantId", ColumnKey = "AncestorId", CollectionType = typeof (ObservableIdentifierBagType<ICredentialObject>), RelationType = RelationType.IdBag, Table = "VisibleCredentialAncestors", Inverse = true, Lazy = true, OptimisticLock = false, Access = PropertyAccess.FieldCamelcaseUnderscore)]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredentialObject> VisibleDescendants
		{
			get { return _visibleDescendants;}
		}
		
		/// <summary>
		/// Owning side of CredentialAncestors, kept in the Order column, so list position is
		/// persisted; Initialize puts the object itself first.
		/// </summary>
		[HasAndBelongsToMany(typeof (CredentialObject), ColumnRef = "AncestorId", ColumnKey = "DescendantId", CollectionType = typeof (ObservableIdentifierBagType<ICredentialObject>), RelationType = RelationType.IdBag, Table = "CredentialAncestors", Index = "Order", Lazy = true, OptimisticLock = false, Access = PropertyAccess.FieldCamelcaseUnderscore)]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredentialObject> Ancestors
		{
			get { return _ancestors; }
		}
		
		/// <summary>
		/// Owning, ordered side of VisibleCredentialAncestors; it also starts with the object
		/// itself.
		/// </summary>
		[HasAndBelongsToMany(typeof (CredentialObject), ColumnRef = "AncestorId", ColumnKey = "DescendantId", CollectionType = typeof (ObservableIdentifierBagType<ICredentialObject>), RelationType = RelationType.IdBag, Table = "VisibleCredentialAncestors", Index = "Order", Lazy = true, OptimisticLock = false, Access = PropertyAccess.FieldCamelcaseUnderscore)]
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		public virtual IObservableList<ICredentialObject> VisibleAncestors 
		{
			get { return _visibleAncestors;}
		}
		
		/// <summary>
		/// Wraps the tag list the same way as the other Internal properties, keeping the tag
		/// handlers attached.
		/// </summary>
		private IObservableList<ITag> TagsInternal
		{
			get { return _tags.List; }
			set { _tags.List = value; }
		}

		/// <summary>
		/// HasAndBelongsToMany is a many-to-many relationship.  This makes the hibernate settings 
		/// match what we expect.  System.Guid is used instead of int because the tables used 
		/// below don't have an Id field.
		/// </summary>
		[CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
		[HasAndBelongsToMany(typeof (Tag), ColumnRef = "TagId", ColumnKey = "CredentialObjectId", CollectionType = typeof (ObservableIdentifierBagType<ITag>), RelationType = RelationType.IdBag, Table = "TagCredentialObject", Lazy = true, OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business")]
		public virtual IObservableList<ITag> Tags
		{
			get { return _tags; }
		}
		
		/// <summary>
		/// The cast to CredentialObject means this handler, like the other back-reference handlers,
		/// throws if the instance is some other subclass of this base.
		/// </summary>
		private void AccessRowsItemAdded(IAccessRow item)
		{
			item.CredentialObject = (CredentialObject)this;
		}
		
		/// <summary>
		/// Clearing the back-reference on removal is what detaches the row, because the collection
		/// is inverse and does not write the key itself.
		/// </summary>
		private void AccessRowsItemRemoved(IAccessRow item)
		{
			item.CredentialObject = null;
		}

		private void CustomFieldsItemAdded(ICustomField item)
		{
			item.CredentialObject = (CredentialObject)this;
		}
		
		private void CustomFieldsItemRemoved(ICustomField item)
		{
			item.CredentialObject = null;
		}

		private void FileAttachmentsItemAdded(IFileAttachment item)
		{
			item.CredentialObject = (CredentialObject)this;
		}
		
		private void FileAttachmentsItemRemoved(IFileAttachment item)
		{
			item.CredentialObject = null;
		}

		private void NotificationsItemAdded(INotification item)
		{
			item.CredentialObject = (CredentialObject)this;
		}
		
		private void NotificationsItemRemoved(INotification item)
		{
			item.CredentialObject = null;
		}

		private void NotifyActionsItemAdded(INotifyAction item)
		{
			item.CredentialObject = (CredentialObject)this;
		}
		
		private void NotifyActionsItemRemoved(INotifyAction item)
		{
			item.CredentialObject = null;
		}

		private void RequireCommentsItemAdded(IRequireComment item)
		{
			item.CredentialObject = (CredentialObject)this;
		}
		
		private void RequireCommentsItemRemoved(IRequireComment item)
		{
			item.CredentialObject = null;
		}
		
		/// <summary>
		/// The field is assigned before either host is touched, so a call back from the host side
		/// finds the same value and stops at the first equality check.
		/// </summary>
		public virtual void SetScheduledCredentialHost(ICredentialHost value, SetOptions options)
		{
			if (_scheduledCredentialHost != value)
			{
				ICredentialHost previous = _scheduledCredentialHost;
				_scheduledCredentialHost = value;
				// Default and True both synchronise the host collections; only an explicit False
				// leaves them alone.
				if (options.Bidirectional != BooleanOrDefault.False)
				{
					// The Contains guards keep the object from being removed from a list it is not
					// in or added twice to the new host.
					if (previous != null && previous.ScheduledCredentialObjects.Contains(this))
					{
						previous.ScheduledCredentialObjects.Remove(this);
					}
					if (value != null && !value.ScheduledCredentialObjects.Contains(this))
					{
						value.ScheduledCredentialObjects.Add(this);
					}
				}

				NotifyPropertyChanged(ScheduledCredentialHostProperty);
			}

		}

		/// <summary>
		/// Tags is the owning side of the join table, so this only mirrors the link in the tag's
		/// own CredentialObjects list; the Contains guard stops a duplicate if the tag side already
		/// added it.
		/// </summary>
		private void TagsItemAdded(ITag item)
		{
			if (!item.CredentialObjects.Contains(this))
			{
				item.CredentialObjects.Add(this);
			}
		}
		
		/// <summary>
		/// Mirrors a removal into the tag's list, skipping it when the tag has already dropped this
		/// object.
		/// </summary>
		private void TagsItemRemoved(ITag item)
		{
			if (item.CredentialObjects.Contains(this))
			{
				item.CredentialObjects.Remove(this);
			}
		}
		
		/// <summary>
		/// Equals and both operators route through EntityHelper.EntityReferenceEquals, so all three
		/// comparisons agree.
		/// </summary>
		public override bool Equals(object obj)
		{
			return EntityHelper.EntityReferenceEquals(this, obj);
		}
		
		/// <summary>
		/// Hashing is left to the base class.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		public static bool operator ==(CredentialObjectBase a, CredentialObjectBase b)
		{
			return EntityHelper.EntityReferenceEquals(a, b);
		}
		
		public static bool operator !=(CredentialObjectBase a, CredentialObjectBase b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Run from the constructor by PartialClassInitializer; because the lists are empty at that
		/// point, the object itself lands at index 0 of both Ancestors and VisibleAncestors.
		/// </summary>
		[PartialClassInitializer]
		private void Initialize()
		{
			Ancestors.Add(this);
			VisibleAncestors.Add(this);
		}

	    /// <summary>
	    /// Audit records identify the object by its persistent Id.
	    /// </summary>
	    public virtual Guid AuditId
	    {
	        get { return Id; }
	    }

	    /// <summary>
	    /// Returns the value from SetAuditName when one is set; passing null to SetAuditName makes
	    /// it fall back to FullPath again.
	    /// </summary>
	    public virtual string AuditName
	    {
	        get { return _auditName??this.FullPath; }
	    }

	    public virtual void SetAuditName(string value)
	    {
	        _auditName = value;
	    }

	    public virtual ICredentialObject Self
		{
		    get { return this; }
		}

		/// <summary>
		/// With blocking on, the result starts from a new PermissionSet instead of
		/// ParentAccess(role). Role ids come from SelectManyRecursiveCyclic over ChildRoles, and
		/// only rows with a non-null Role in that id list are merged with Or; rows for users are
		/// skipped.
		/// </summary>
		public virtual IPermissionSet RoleAccess(IRole role)
		{
			var permissions = PermissionInheritanceBlocked ? new PermissionSet() : ParentAccess(role);
			var roleIds = role.SelectManyRecursiveCyclic(r => r.ChildRoles).Select(m => m.Id).ToList();
			var rows = AccessRows.Where(r => r.Role != null && roleIds.Contains(r.Role.Id));
			foreach (var accessRow in rows)
			{
				permissions = permissions.Or(accessRow.PermissionSet);
			}

			return permissions;
		}

		/// <summary>
		/// User rows are merged first, then RoleAccess for each direct role. Each of those calls
		/// also consults ParentAccess for its role unless inheritance is blocked, so a user gains
		/// inherited role access as well as inherited personal access. Rows with a null User are
		/// skipped here.
		/// </summary>
		public virtual IPermissionSet UserAccess(IUser user)
		{
			var permissions = PermissionInheritanceBlocked ? new PermissionSet() : ParentAccess(user);
			var rows = AccessRows.Where(r => r.User != null && r.User.Id == user.Id);
			foreach (IAccessRow accessRow in rows)
			{
				permissions = permissions.Or(accessRow.PermissionSet);
			}
			
			foreach (IRole role in user.DirectRoles)
			{
				permissions = permissions.Or(RoleAccess(role));
			}

			return permissions;
		}

		protected virtual IPermissionSet ParentAccess(IRole role)
		{
			throw new NotImplementedException();
		}
		
		protected virtual IPermissionSet ParentAccess(IUser user)
		{
			throw new NotImplementedException();
		}

		public virtual string FullPath
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		public virtual void RecalculateAncestors()
		{
			throw new NotImplementedException();
		}

		public virtual void RecalculateBlockingAncestors()
		{
			throw new NotImplementedException();
		}

		public virtual bool UserCanSeeCredObject(IUser user)
		{
			throw new NotImplementedException();
		}

		public virtual ICredentialGroup GetParent()
		{
			throw new NotImplementedException();
		}
	}
}
