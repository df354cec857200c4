/*
 * Defines the persisted part of a role record: its column properties, its relations to access
 * rows, config rules, other roles, notifications, comment requirements, users and a directory, and
 * its permission helpers. The constructor wraps each relation in an AutomaticObservableCollection
 * and subscribes add and remove handlers. The handlers keep the other side of each relation in
 * step: access rows and config rules get their Role set or cleared, and many-to-many partners get
 * this role added to or removed from their matching list. Permissions go through a
 * PermissionsHydrator that reads and writes the PermissionData column. Credential lists are
 * filtered from AccessRows, and the visible counts run a query in their own DataScope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using NHibernate;
using LinqKit;
using Castle.ActiveRecord;

using Pleasant;
using MelveTec;
using Pleasant.Watchers;
using Pleasant.Logging;
using Pleasant.VirtualFileSystem;
using Pleasant.Extensions;
using Pleasant.Authorization;
using Pleasant.Processing;

using SelviTia.Support;
using SelviTia.Support.Wpf;

using BeltaTor.Extensions;
using BeltaTor.Model;

using BelriZo.Business;

using ICredentialObject = BelriZo.Business.Data.ICredentialObject;


namespace BelriZo.Business.Data {
	#pragma warning disable 169,660
	public abstract partial class RoleBase : ModellerRecordBase, IRole, ICredentialHolder, IAuditNamed {
		/// <summary>
		/// Property names passed to NotifyPropertyChanged by the setters below, so listeners can
		/// match a notification against a constant.
		/// </summary>
		public const string NameProperty = "Name";
		public const string PermissionDataProperty = "PermissionData";
		public const string PolicyPriorityProperty = "PolicyPriority";
		public const string UniqueDirectoryIdProperty = "UniqueDirectoryId";
		public const string AccessRowsProperty = "AccessRows";
		public const string ConfigRulesProperty = "ConfigRules";
		public const string DirectoryProperty = "Directory";
		public const string PolicyProperty = "Policy";
		public const string ParentRolesProperty = "ParentRoles";
		public const string SubscribedNotificationsProperty = "SubscribedNotifications";
		public const string TriggeredNotificationsProperty = "TriggeredNotifications";
		public const string TriggeredRequireCommentsProperty = "TriggeredRequireComments";
		public const string ChildRolesProperty = "ChildRoles";
		public const string DirectUsersProperty = "DirectUsers";
		
		/// <summary>
		/// Null until Initialize runs, so the permission methods below depend on the constructor
		/// having finished.
		/// </summary>
		protected PermissionsHydrator PermissionsHydrator;
		
		private string _name;
		/// <summary>
		/// Shares the NameAndDirectory unique key with Directory, so the same name may appear only
		/// once per directory.
		/// </summary>
		[ Property( ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, UniqueKey="NameAndDirectory", Default="unnamed" ) ]
		public virtual string Name {
			get { return _name; }
			set { 
				// Strings compare by value here, so assigning an equal string raises no change
				// notification.
				if (_name != value) {
					_name = value;
					NotifyPropertyChanged( NameProperty );
				}
				
			}
		}
		
		private string _permissionData;
		/// <summary>
		/// Backing store for PermissionsHydrator; the hydrator reads and writes this text through
		/// the getter and setter passed in Initialize.
		/// </summary>
		[ Property( ColumnType="StringClob", Access=PropertyAccess.FieldCamelcaseUnderscore ) ]
		public virtual string PermissionData {
			get { return _permissionData; }
			set { 
				if (_permissionData != value) {
					_permissionData = value;
					NotifyPropertyChanged( PermissionDataProperty );
				}
				
			}
		}
		
		private int _policyPriority;
		[ Property( ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="0" ) ]
		public virtual int PolicyPriority {
			get { return _policyPriority; }
			set { 
				// Setting 0 on a new record raises nothing, because the field already starts at 0.
				if (_policyPriority != value) {
					_policyPriority = value;
					NotifyPropertyChanged( PolicyPriorityProperty );
				}
				
			}
		}
		
		private string _uniqueDirectoryId;
		[ Property( ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore ) ]
		public virtual string UniqueDirectoryId {
			get { return _uniqueDirectoryId; }
			set { 
				if (_uniqueDirectoryId != value) {
					_uniqueDirectoryId = value;
					NotifyPropertyChanged( UniqueDirectoryIdProperty );
				}
				
			}
		}
		
		private AutomaticObservableCollection<IAccessRow> _accessRows;
		/// <summary>
		/// Swaps the list held inside the wrapper without replacing the wrapper, so the ItemAdded
		/// and ItemRemoved subscriptions made in the constructor stay attached.
		/// </summary>
		private IObservableList<IAccessRow> AccessRowsInternal {
			get { return _accessRows.List;  }
			set { _accessRows.List = value; }
		}
		/// <summary>
		/// All-delete-orphan cascade: an access row removed from this list is deleted when the role
		/// is saved, not just unlinked. Inverse=true means the RoleId column is written from the
		/// row's side, which is why AccessRowsItemAdded sets item.Role.
		/// </summary>
		[ HasMany( typeof(AccessRow), CollectionType=typeof( ObservableBagType<IAccessRow> ), Cascade=ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="RoleId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<IAccessRow> AccessRows {
			get { return _accessRows; }
		}
		
		private AutomaticObservableCollection<IConfigRule> _configRules;
		private IObservableList<IConfigRule> ConfigRulesInternal {
			get { return _configRules.List;  }
			set { _configRules.List = value; }
		}
		[ HasMany( typeof(ConfigRule), CollectionType=typeof( ObservableBagType<IConfigRule> ), Cascade=ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="RoleId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<IConfigRule> ConfigRules {
			get { return _configRules; }
		}
		
		private IUserDirectory _directory;
		[ BelongsTo( "DirectoryId", Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(UserDirectory), UniqueKey="NameAndDirectory" ) ]
		public virtual IUserDirectory Directory {
			get { return _directory;  }
			// Goes through SetDirectory with default options, so plain assignment also updates the
			// directories' Roles lists unless those options turn that off.
			set { SetDirectory(value, SetOptions.Default); }
		}
		BeltaTor.Model.IUserDirectory BeltaTor.Model.IRole.Directory {
			get { return Directory;  }
			// Casts to the local IUserDirectory, so a directory object of another implementation
			// throws InvalidCastException.
			set { Directory = (IUserDirectory)value; }
		}
		
		
		private IUserPolicy _policy;
		[ BelongsTo( "PolicyId", Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(UserPolicy) ) ]
		public virtual IUserPolicy Policy {
			get { return _policy; }
			set { 
				if (_policy != value) {
					_policy = value;
					NotifyPropertyChanged( PolicyProperty );
				}
				
			}
		}
		BeltaTor.Model.IUserPolicy BeltaTor.Model.IRole.Policy {
			get { return Policy;  }
			// Same cast rule as the Directory counterpart: any other IUserPolicy implementation
			// throws.
			set { Policy = (IUserPolicy)value; }
		}
		
		
		private AutomaticObservableCollection<IRole> _parentRoles;
		private IObservableList<IRole> ParentRolesInternal {
			get { return _parentRoles.List;  }
			set { _parentRoles.List = value; }
		}
		/// <summary>
		/// Not inverse, so this side writes the RoleToRole rows; ChildRoles maps the same table
		/// with the columns swapped and Inverse=true.
		/// </summary>
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(Role), Table="RoleToRole", CollectionType=typeof( ObservableIdentifierBagType<IRole> ), ColumnRef="ParentRoleId", ColumnKey="ChildRoleId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<IRole> ParentRoles {
			get { return _parentRoles; }
		}
		CastingObservableListWrapper<BeltaTor.Model.IRole, IRole>  _beltaTorModelParentRoles;
		/// <summary>
		/// Built on first use and cached; it wraps the same ParentRoles list, so changes through
		/// either view affect one collection.
		/// </summary>
		IObservableList<BeltaTor.Model.IRole> BeltaTor.Model.IRole.ParentRoles { get { return _beltaTorModelParentRoles ?? (_beltaTorModelParentRoles = new CastingObservableListWrapper<BeltaTor.Model.IRole, IRole>(ParentRoles));  } }
		
		private AutomaticObservableCollection<INotification> _subscribedNotifications;
		private IObservableList<INotification> SubscribedNotificationsInternal {
			get { return _subscribedNotifications.List;  }
			set { _subscribedNotifications.List = value; }
		}
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(Notification), Table="RecipientRoles", CollectionType=typeof( ObservableIdentifierBagType<INotification> ), ColumnRef="NotificationId", ColumnKey="RoleId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<INotification> SubscribedNotifications {
			get { return _subscribedNotifications; }
		}
		
		private AutomaticObservableCollection<INotification> _triggeredNotifications;
		private IObservableList<INotification> TriggeredNotificationsInternal {
			get { return _triggeredNotifications.List;  }
			set { _triggeredNotifications.List = value; }
		}
		/// <summary>
		/// Inverse, so the TriggeringRoles rows are saved from the notification's side; changes
		/// made only here are persisted through the handler that mirrors them onto the
		/// notification.
		/// </summary>
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(Notification), Table="TriggeringRoles", CollectionType=typeof( ObservableIdentifierBagType<INotification> ), ColumnRef="NotificationId", ColumnKey="RoleId", Inverse=true, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<INotification> TriggeredNotifications {
			get { return _triggeredNotifications; }
		}
		
		private AutomaticObservableCollection<IRequireComment> _triggeredRequireComments;
		private IObservableList<IRequireComment> TriggeredRequireCommentsInternal {
			get { return _triggeredRequireComments.List;  }
			set { _triggeredRequireComments.List = value; }
		}
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(RequireComment), Table="RequireCommentRole", CollectionType=typeof( ObservableIdentifierBagType<IRequireComment> ), ColumnRef="RequireCommentId", ColumnKey="RoleId", Inverse=true, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<IRequireComment> TriggeredRequireComments {
			get { return _triggeredRequireComments; }
		}
		
		private AutomaticObservableCollection<IRole> _childRoles;
		private IObservableList<IRole> ChildRolesInternal {
			get { return _childRoles.List;  }
			set { _childRoles.List = value; }
		}
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(Role), Table="RoleToRole", CollectionType=typeof( ObservableIdentifierBagType<IRole> ), ColumnRef="ChildRoleId", ColumnKey="ParentRoleId", Inverse=true, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<IRole> ChildRoles {
			get { return _childRoles; }
		}
		CastingObservableListWrapper<BeltaTor.Model.IRole, IRole>  _beltaTorModelChildRoles;
		IObservableList<BeltaTor.Model.IRole> BeltaTor.Model.IRole.ChildRoles { get { return _beltaTorModelChildRoles ?? (_beltaTorModelChildRoles = new CastingObservableListWrapper<BeltaTor.Model.IRole, IRole>(ChildRoles));  } }
		
		private AutomaticObservableCollection<IUser> _directUsers;
		private IObservableList<IUser> DirectUsersInternal {
			get { return _directUsers.List;  }
			set { _directUsers.List = value; }
		}
		/// <summary>
		/// Inverse, so UserToRole rows come from the user's DirectRoles side; DirectUsersItemAdded
		/// mirrors additions there.
		/// </summary>
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(User), Table="UserToRole", CollectionType=typeof( ObservableIdentifierBagType<IUser> ), ColumnRef="UserId", ColumnKey="RoleId", Inverse=true, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<IUser> DirectUsers {
			get { return _directUsers; }
		}
		CastingObservableListWrapper<BeltaTor.Model.IUser, IUser>  _beltaTorModelDirectUsers;
		IObservableList<BeltaTor.Model.IUser> BeltaTor.Model.IRole.DirectUsers { get { return _beltaTorModelDirectUsers ?? (_beltaTorModelDirectUsers = new CastingObservableListWrapper<BeltaTor.Model.IUser, IUser>(DirectUsers));  } }
		
		public RoleBase()
		{
			// Each relation starts as an empty list in a wrapper, and its handlers are hooked
			// before any item can be added.
			_accessRows = new AutomaticObservableCollection<IAccessRow>(new ObservableList<IAccessRow>());
			_accessRows.ItemAdded += AccessRowsItemAdded;
			_accessRows.ItemRemoved += AccessRowsItemRemoved;
			_configRules = new AutomaticObservableCollection<IConfigRule>(new ObservableList<IConfigRule>());
			_configRules.ItemAdded += ConfigRulesItemAdded;
			_configRules.ItemRemoved += ConfigRulesItemRemoved;
			_parentRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			_parentRoles.ItemAdded += ParentRolesItemAdded;
			_parentRoles.ItemRemoved += ParentRolesItemRemoved;
			_subscribedNotifications = new AutomaticObservableCollection<INotification>(new ObservableList<INotification>());
			_subscribedNotifications.ItemAdded += SubscribedNotificationsItemAdded;
			_subscribedNotifications.ItemRemoved += SubscribedNotificationsItemRemoved;
			_triggeredNotifications = new AutomaticObservableCollection<INotification>(new ObservableList<INotification>());
			_triggeredNotifications.ItemAdded += TriggeredNotificationsItemAdded;
			_triggeredNotifications.ItemRemoved += TriggeredNotificationsItemRemoved;
			_triggeredRequireComments = new AutomaticObservableCollection<IRequireComment>(new ObservableList<IRequireComment>());
			_triggeredRequireComments.ItemAdded += TriggeredRequireCommentsItemAdded;
			_triggeredRequireComments.ItemRemoved += TriggeredRequireCommentsItemRemoved;
			_childRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			_childRoles.ItemAdded += ChildRolesItemAdded;
			_childRoles.ItemRemoved += ChildRolesItemRemoved;
			_directUsers = new AutomaticObservableCollection<IUser>(new ObservableList<IUser>());
			_directUsers.ItemAdded += DirectUsersItemAdded;
			_directUsers.ItemRemoved += DirectUsersItemRemoved;
			// Runs last, after all collections exist, so Initialize, which carries the
			// PartialClassInitializer attribute, can rely on them.
			PartialClassInitializer<RoleBase>.Initialize(this);
		}
		
		private void AccessRowsItemAdded( IAccessRow item ) {
			// The cast requires this instance to be a Role; it links the row to its owning role so
			// the inverse mapping saves the RoleId.
			item.Role = (Role)this;
		}
		private void AccessRowsItemRemoved( IAccessRow item ) {
			// Clears the back-reference when the row leaves the list; the orphan cascade then
			// deletes it on save.
			item.Role = null;
		}
		private void ConfigRulesItemAdded( IConfigRule item ) {
			item.Role = (Role)this;
		}
		private void ConfigRulesItemRemoved( IConfigRule item ) {
			item.Role = null;
		}
		
		/// <summary>
		/// When options.Bidirectional is anything but False, moves this role from the old
		/// directory's Roles list to the new one. Example: moving from directory A to B removes the
		/// role from A.Roles and adds it to B.Roles; setting null only removes it from A. The
		/// Contains checks stop duplicates and stop the directory's own handlers from looping back
		/// here.
		/// </summary>
		public virtual void SetDirectory( IUserDirectory value, SetOptions options ) {
			if (_directory != value) {
				IUserDirectory oldValue = _directory;
				_directory = value;
				if (options.Bidirectional != BooleanOrDefault.False) {
					if (oldValue != null && oldValue.Roles.Contains((Role)this)) {
						oldValue.Roles.Remove((Role)this);
					}
					if (value != null && !value.Roles.Contains((Role)this)) {
						value.Roles.Add((Role)this);
					}
				}
				// Raised only when the value actually changed, after both directory lists are
				// updated.
				NotifyPropertyChanged( DirectoryProperty );
			}
		}
		public virtual void SetDirectory( BeltaTor.Model.IUserDirectory value, SetOptions options ) {
			this.SetDirectory( (IUserDirectory)value, options );
		}
		/// <summary>
		/// Same change check and notification as the Policy setter; no list on the policy side is
		/// updated.
		/// </summary>
		public virtual void SetPolicy( IUserPolicy value, SetOptions options ) {
			if (_policy != value) {
				_policy = value;
				NotifyPropertyChanged( PolicyProperty );
			}
		}
		public virtual void SetPolicy( BeltaTor.Model.IUserPolicy value, SetOptions options ) {
			this.SetPolicy( (IUserPolicy)value, options );
		}
		
		/// <summary>
		/// The Contains guard ends the mirror cycle. Example: adding B to A.ParentRoles adds A to
		/// B.ChildRoles, which fires B's ChildRolesItemAdded; that finds B already in A.ParentRoles
		/// and stops.
		/// </summary>
		private void ParentRolesItemAdded( IRole item ) {
			if (!item.ChildRoles.Contains((IRole)this)) {
				item.ChildRoles.Add((IRole)this);
			}
		}
		/// <summary>
		/// Same guard on removal: the partner's handler finds this role already gone and does
		/// nothing more.
		/// </summary>
		private void ParentRolesItemRemoved( IRole item ) {
			if (item.ChildRoles.Contains((IRole)this)) {
				item.ChildRoles.Remove((IRole)this);
			}
		}
		/// <summary>
		/// Keeps the notification's RecipientRoles in step, so adding from either side yields one
		/// entry per list.
		/// </summary>
		private void SubscribedNotificationsItemAdded( INotification item ) {
			if (!item.RecipientRoles.Contains((IRole)this)) {
				item.RecipientRoles.Add((IRole)this);
			}
		}
		private void SubscribedNotificationsItemRemoved( INotification item ) {
			if (item.RecipientRoles.Contains((IRole)this)) {
				item.RecipientRoles.Remove((IRole)this);
			}
		}
		/// <summary>
		/// Because this relation is inverse, the mirrored entry in TriggeringRoles is the one that
		/// gets persisted.
		/// </summary>
		private void TriggeredNotificationsItemAdded( INotification item ) {
			if (!item.TriggeringRoles.Contains((IRole)this)) {
				item.TriggeringRoles.Add((IRole)this);
			}
		}
		private void TriggeredNotificationsItemRemoved( INotification item ) {
			if (item.TriggeringRoles.Contains((IRole)this)) {
				item.TriggeringRoles.Remove((IRole)this);
			}
		}
		private void TriggeredRequireCommentsItemAdded( IRequireComment item ) {
			if (!item.TriggeringRoles.Contains((IRole)this)) {
				item.TriggeringRoles.Add((IRole)this);
			}
		}
		private void TriggeredRequireCommentsItemRemoved( IRequireComment item ) {
			if (item.TriggeringRoles.Contains((IRole)this)) {
				item.TriggeringRoles.Remove((IRole)this);
			}
		}
		/// <summary>
		/// Mirror of ParentRolesItemAdded; either list can be edited and both ends of the
		/// RoleToRole link stay matched.
		/// </summary>
		private void ChildRolesItemAdded( IRole item ) {
			if (!item.ParentRoles.Contains((IRole)this)) {
				item.ParentRoles.Add((IRole)this);
			}
		}
		private void ChildRolesItemRemoved( IRole item ) {
			if (item.ParentRoles.Contains((IRole)this)) {
				item.ParentRoles.Remove((IRole)this);
			}
		}
		/// <summary>
		/// Adds this role to the user's DirectRoles, the owning side of UserToRole.
		/// </summary>
		private void DirectUsersItemAdded( IUser item ) {
			if (!item.DirectRoles.Contains((IRole)this)) {
				item.DirectRoles.Add((IRole)this);
			}
		}
		private void DirectUsersItemRemoved( IUser item ) {
			if (item.DirectRoles.Contains((IRole)this)) {
				item.DirectRoles.Remove((IRole)this);
			}
		}
		
		public override bool Equals( object obj ) {
			// Equality is decided by EntityHelper rather than by reference; == and != below use
			// the same rule.
			return EntityHelper.EntityReferenceEquals( this, obj );
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		/// <summary>
		/// Typed to RoleBase, so it applies only when both operands are statically RoleBase or a
		/// subclass; comparing through an interface type uses reference equality.
		/// </summary>
		public static bool operator ==( RoleBase a, RoleBase b ) {
			return EntityHelper.EntityReferenceEquals( a, b );
		}
		public static bool operator !=( RoleBase a, RoleBase b ) {
			return !(a == b);
		}
		
		
		
		[PartialClassInitializer]
		protected virtual void Initialize() {
			// The hydrator receives only a getter and setter over PermissionData, so every change
			// it writes goes through the property and raises its notification.
			PermissionsHydrator = new PermissionsHydrator(
				() => PermissionData,
				x => PermissionData = x);
		}
		
		
		
		
		
		
		
		public virtual string DirectoryQualifiedName() {
			// Evaluates the shared expression held on Role in memory against this instance through
			// LinqKit's Invoke.
			return Role.DirectoryQualifiedNameExpr.Invoke( this );
		}
		
		public virtual IEnumerable<Permission> GetDirectPermissions() {
			// Only this role's own permissions from PermissionData; nothing is gathered from
			// ParentRoles.
			return PermissionsHydrator.Data;
		}
		
		public virtual void ClearPermissions() {
			PermissionsHydrator.Clear();
		}
		
		public virtual void AddPermission( Permission permission ) {
			PermissionsHydrator.Add( permission );
		}
		
		public virtual void AddPermission( string permissionIdentifier ) {
			PermissionsHydrator.Add( permissionIdentifier );
		}
		
		public virtual void RemovePermission( Permission permission ) {
			PermissionsHydrator.Remove( permission );
		}
		
		public virtual void RemovePermission( string permissionIdentifier ) {
			PermissionsHydrator.Remove( permissionIdentifier );
		}
		
		public virtual bool HasPermission( Permission permission ) {
			if (permission == null) {
				throw new ArgumentNullException("permission");
			}
			// Matches on Identifier, so a different Permission object with the same Identifier
			// counts as present. Example: direct identifiers {"a","b"} and a permission with
			// Identifier "b" returns true.
			return (from x in GetDirectPermissions() where x.Identifier == permission.Identifier select x).Any();
		}
		
		public virtual bool IsDisconnected() {
			// Evaluated in memory through LinqKit's Invoke, the same way as
			// DirectoryQualifiedName.
			return Role.IsDisconnectedExpr.Invoke( this );
		}
		public virtual Guid AuditId {
			get {
				// Audit entries use the entity Id, so renaming a role keeps the same audit key
				// while AuditName follows the new Name.
				return Id;
			}
		}
		public virtual string AuditName {
			get {
				return Name;
			}
		}
		public abstract IRole ToBusinessLayerObject();
		
		public virtual List<ICredential> Credentials {
			get {
				// Keeps rows whose Role Id equals this Id, then OfType drops credential objects
				// that are not ICredential. Example: three rows holding two credentials and one
				// group give a list of two. A new list is built on each read.
				var accessRows = AccessRows.Where(row => row.Role.Id == Id);
				return accessRows.Select(row => row.CredentialObject).OfType<ICredential>().ToList();
			}
		}
		
		public virtual List<ICredentialGroup> CredentialGroups {
			get {
				// Same filter as Credentials but keeps only ICredentialGroup objects, so a row's
				// object lands in one list or the other unless it implements both.
				var accessRows = AccessRows.Where(row => row.Role.Id == Id);
				return accessRows.Select(row => row.CredentialObject).OfType<ICredentialGroup>().ToList();
			}
		}
		
		public virtual int VisibleCredentialGroupsCount {
			get {
				// Each read opens a new DataScope and disposes it before returning, so the count
				// is fetched fresh every time.
				using(var scope = new DataScope()) {
					// VisibleCredentialGroupsCountExpr(this) builds an expression for this role,
					// which LinqKit's Invoke applies to the repository's ICredentialGroup query.
					return VisibleCredentialGroupsCountExpr(this).Invoke(scope.Repository.Linq<ICredentialGroup>());
				}
			}
		}
		
		public virtual int VisibleCredentialsCount {
			get {
				// Same pattern as VisibleCredentialGroupsCount, run against the ICredential query
				// inside its own scope.
				using(var scope = new DataScope()) {
					return VisibleCredentialsCountExpr(this).Invoke(scope.Repository.Linq<ICredential>());
				}
			}
		}
	}
	#pragma warning restore 169,660
}
