using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

using Castle.ActiveRecord;
using LinqKit;

using MelveTec;
using Pleasant.Authorization;
using Pleasant.Security;

using SelviTia.Support;
using SelviTia.Support.Wpf;

using BeltaTor;
using BeltaTor.Model;
using BeltaTor.TwoFactor;


namespace BelriZo.Business.Data {
	#pragma warning disable 169,660
	/// <summary>
	/// The identity user of the BelriZo model: the identity model's user (name, directory, policy, roles, account
	/// state in Info) with the product's links to access rows, client configuration rules, private folders, proxy
	/// data, reset data, revisions and notifications.
	/// </summary>
	public abstract partial class UserBase : ModellerRecordBase, IUser, ICredentialHolder, IAuditNamed {
		public const string DisplayNameProperty = "DisplayName";
		public const string EmailProperty = "Email";
		public const string PhoneProperty = "Phone";
		public const string UserNameProperty = "UserName";
		public const string AccessRowsProperty = "AccessRows";
		public const string ConfigRulesProperty = "ConfigRules";
		public const string PrivateCredentialGroupsProperty = "PrivateCredentialGroups";
		public const string ProxyDatasProperty = "ProxyDatas";
		public const string ProxySessionRecordsProperty = "ProxySessionRecords";
		public const string ResetDatasProperty = "ResetDatas";
		public const string RevisionHistoriesProperty = "RevisionHistories";
		public const string DirectRolesProperty = "DirectRoles";
		public const string SubscribedNotificationsProperty = "SubscribedNotifications";
		public const string TriggeredNotificationsProperty = "TriggeredNotifications";
		public const string TriggeredRequireCommentsProperty = "TriggeredRequireComments";
		public const string CredentialAccessTokenProperty = "CredentialAccessToken";
		public const string DirectoryProperty = "Directory";
		public const string DirectPolicyProperty = "DirectPolicy";
		public const string InfoProperty = "Info";
		
		protected ClaimsHydrator AdditionalClaimsHydrator;
		protected ExternalLoginHydrator ExternalLoginHydrator;
		protected TwoFactorConfigurationHydrator TwoFactorConfigurationHydrator;
		
		private string _displayName;
		[ Property( ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore ) ]
		public virtual string DisplayName {
			get { return _displayName; }
			set { 
				if (_displayName != value) {
					_displayName = value;
					NotifyPropertyChanged( DisplayNameProperty );
				}
			}
		}
		
		private string _email;
		[ Property( ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore ) ]
		public virtual string Email {
			get { return _email; }
			set { 
				if (_email != value) {
					_email = value;
					NotifyPropertyChanged( EmailProperty );
				}
			}
		}
		
		private string _phone;
		[ Property( ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore ) ]
		public virtual string Phone {
			get { return _phone; }
			set { 
				if (_phone != value) {
					_phone = value;
					NotifyPropertyChanged( PhoneProperty );
				}
			}
		}
		
		private string _userName;
		[ Property( ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, UniqueKey="UserNameAndDirectory", Default="unnamed" ) ]
		public virtual string UserName {
			get { return _userName; }
			set { 
				if (_userName != value) {
					_userName = value;
					NotifyPropertyChanged( UserNameProperty );
				}
			}
		}
		
		private AutomaticObservableCollection<IAccessRow> _accessRows;
		private IObservableList<IAccessRow> AccessRowsInternal {
			get { return _accessRows.List;  }
			set { _accessRows.List = value; }
		}
		[ HasMany( typeof(AccessRow), CollectionType=typeof( ObservableBagType<IAccessRow> ), Cascade=ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="UserId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<IAccessRow> AccessRows {
			get { return _accessRows; }
		}
		
		private AutomaticObservableCollection<IConfigRule> _configRules;
		private IObservableList<IConfigRule> ConfigRulesInternal {
			get { return _configRules.List;  }
			set { _configRules.List = value; }
		}
		[ HasMany( typeof(ConfigRule), CollectionType=typeof( ObservableBagType<IConfigRule> ), Cascade=ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="UserId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<IConfigRule> ConfigRules {
			get { return _configRules; }
		}
		
		private AutomaticObservableCollection<ICredentialGroup> _privateCredentialGroups;
		private IObservableList<ICredentialGroup> PrivateCredentialGroupsInternal {
			get { return _privateCredentialGroups.List;  }
			set { _privateCredentialGroups.List = value; }
		}
		[ HasMany( typeof(CredentialGroup), CollectionType=typeof( ObservableBagType<ICredentialGroup> ), ColumnKey="OwnerId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<ICredentialGroup> PrivateCredentialGroups {
			get { return _privateCredentialGroups; }
		}
		
		private AutomaticObservableCollection<IProxyData> _proxyDatas;
		private IObservableList<IProxyData> ProxyDatasInternal {
			get { return _proxyDatas.List;  }
			set { _proxyDatas.List = value; }
		}
		[ HasMany( typeof(ProxyData), CollectionType=typeof( ObservableBagType<IProxyData> ), Cascade=ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="UserId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<IProxyData> ProxyDatas {
			get { return _proxyDatas; }
		}
		
		private AutomaticObservableCollection<IProxySessionRecord> _proxySessionRecords;
		private IObservableList<IProxySessionRecord> ProxySessionRecordsInternal {
			get { return _proxySessionRecords.List;  }
			set { _proxySessionRecords.List = value; }
		}
		[ HasMany( typeof(ProxySessionRecord), CollectionType=typeof( ObservableBagType<IProxySessionRecord> ), ColumnKey="UserId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<IProxySessionRecord> ProxySessionRecords {
			get { return _proxySessionRecords; }
		}
		
		private AutomaticObservableCollection<IResetData> _resetDatas;
		private IObservableList<IResetData> ResetDatasInternal {
			get { return _resetDatas.List;  }
			set { _resetDatas.List = value; }
		}
		[ HasMany( typeof(ResetData), CollectionType=typeof( ObservableBagType<IResetData> ), Cascade=ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey="UserId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<IResetData> ResetDatas {
			get { return _resetDatas; }
		}
		
		private AutomaticObservableCollection<IRevisionHistory> _revisionHistories;
		private IObservableList<IRevisionHistory> RevisionHistoriesInternal {
			get { return _revisionHistories.List;  }
			set { _revisionHistories.List = value; }
		}
		[ HasMany( typeof(RevisionHistory), CollectionType=typeof( ObservableBagType<IRevisionHistory> ), ColumnKey="UserId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse=true, Lazy=true, OptimisticLock=false, RelationType=RelationType.Bag ) ]
		public virtual IObservableList<IRevisionHistory> RevisionHistories {
			get { return _revisionHistories; }
		}
		
		private AutomaticObservableCollection<IRole> _directRoles;
		private IObservableList<IRole> DirectRolesInternal {
			get { return _directRoles.List;  }
			set { _directRoles.List = value; }
		}
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(Role), Table="UserToRole", CollectionType=typeof( ObservableIdentifierBagType<IRole> ), ColumnRef="RoleId", ColumnKey="UserId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<IRole> DirectRoles {
			get { return _directRoles; }
		}
		
		private AutomaticObservableCollection<INotification> _subscribedNotifications;
		private IObservableList<INotification> SubscribedNotificationsInternal {
			get { return _subscribedNotifications.List;  }
			set { _subscribedNotifications.List = value; }
		}
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(Notification), Table="RecipientUsers", CollectionType=typeof( ObservableIdentifierBagType<INotification> ), ColumnRef="NotificationId", ColumnKey="UserId", CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<INotification> SubscribedNotifications {
			get { return _subscribedNotifications; }
		}
		
		private AutomaticObservableCollection<INotification> _triggeredNotifications;
		private IObservableList<INotification> TriggeredNotificationsInternal {
			get { return _triggeredNotifications.List;  }
			set { _triggeredNotifications.List = value; }
		}
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(Notification), Table="TriggeringUsers", CollectionType=typeof( ObservableIdentifierBagType<INotification> ), ColumnRef="NotificationId", ColumnKey="UserId", Inverse=true, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<INotification> TriggeredNotifications {
			get { return _triggeredNotifications; }
		}
		
		private AutomaticObservableCollection<IRequireComment> _triggeredRequireComments;
		private IObservableList<IRequireComment> TriggeredRequireCommentsInternal {
			get { return _triggeredRequireComments.List;  }
			set { _triggeredRequireComments.List = value; }
		}
		[ CollectionID( CollectionIDType.GuidComb, "Id", "Guid" ) ]
		[ HasAndBelongsToMany( typeof(RequireComment), Table="RequireCommentUser", CollectionType=typeof( ObservableIdentifierBagType<IRequireComment> ), ColumnRef="RequireCommentId", ColumnKey="UserId", Inverse=true, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Lazy=true, OptimisticLock=false, RelationType=RelationType.IdBag ) ]
		public virtual IObservableList<IRequireComment> TriggeredRequireComments {
			get { return _triggeredRequireComments; }
		}
		
		CastingObservableListWrapper<BeltaTor.Model.IRole, IRole>  _beltaTorModelDirectRoles;
		IObservableList<BeltaTor.Model.IRole> BeltaTor.Model.IUser.DirectRoles { get { return _beltaTorModelDirectRoles ?? (_beltaTorModelDirectRoles = new CastingObservableListWrapper<BeltaTor.Model.IRole, IRole>(DirectRoles));  } }
		
		private ICredentialAccessToken _credentialAccessToken;
		[ BelongsTo( "CredentialAccessTokenId", Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(CredentialAccessToken) ) ]
		public virtual ICredentialAccessToken CredentialAccessToken {
			get { return _credentialAccessToken;  }
			set { SetCredentialAccessToken(value, SetOptions.Default); }
		}
		
		private IUserDirectory _directory;
		[ BelongsTo( "DirectoryId", Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(UserDirectory), UniqueKey="UserNameAndDirectory" ) ]
		public virtual IUserDirectory Directory {
			get { return _directory;  }
			set { SetDirectory(value, SetOptions.Default); }
		}
		
		BeltaTor.Model.IUserDirectory BeltaTor.Model.IUser.Directory {
			get { return Directory;  }
			set { Directory = (IUserDirectory)value; }
		}
		
		private IUserPolicy _directPolicy;
		[ BelongsTo( "DirectPolicyId", Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(UserPolicy) ) ]
		public virtual IUserPolicy DirectPolicy {
			get { return _directPolicy;  }
			set { SetDirectPolicy(value, SetOptions.Default); }
		}
		
		BeltaTor.Model.IUserPolicy BeltaTor.Model.IUser.DirectPolicy {
			get { return DirectPolicy;  }
			set { DirectPolicy = (IUserPolicy)value; }
		}
		
		private IUserInfo _info;
		/// <summary>
		/// The account state lives in the User table's own columns.
		/// </summary>
		[ Nested( Access=PropertyAccess.FieldCamelcaseUnderscore, MapType=typeof(UserInfo) ) ]
		public virtual IUserInfo Info {
			get { return _info; }
			set { 
				if (_info != value) {
					_info = value;
					NotifyPropertyChanged( InfoProperty );
				}
			}
		}
		
		BeltaTor.Model.IUserInfo BeltaTor.Model.IUser.Info {
			get { return Info;  }
			set { Info = (IUserInfo)value; }
		}
		
		public UserBase()
		{
			_accessRows = new AutomaticObservableCollection<IAccessRow>(new ObservableList<IAccessRow>());
			_accessRows.ItemAdded += AccessRowsItemAdded;
			_accessRows.ItemRemoved += AccessRowsItemRemoved;
			_configRules = new AutomaticObservableCollection<IConfigRule>(new ObservableList<IConfigRule>());
			_configRules.ItemAdded += ConfigRulesItemAdded;
			_configRules.ItemRemoved += ConfigRulesItemRemoved;
			_privateCredentialGroups = new AutomaticObservableCollection<ICredentialGroup>(new ObservableList<ICredentialGroup>());
			_privateCredentialGroups.ItemAdded += PrivateCredentialGroupsItemAdded;
			_privateCredentialGroups.ItemRemoved += PrivateCredentialGroupsItemRemoved;
			_proxyDatas = new AutomaticObservableCollection<IProxyData>(new ObservableList<IProxyData>());
			_proxyDatas.ItemAdded += ProxyDatasItemAdded;
			_proxyDatas.ItemRemoved += ProxyDatasItemRemoved;
			_proxySessionRecords = new AutomaticObservableCollection<IProxySessionRecord>(new ObservableList<IProxySessionRecord>());
			_proxySessionRecords.ItemAdded += ProxySessionRecordsItemAdded;
			_proxySessionRecords.ItemRemoved += ProxySessionRecordsItemRemoved;
			_resetDatas = new AutomaticObservableCollection<IResetData>(new ObservableList<IResetData>());
			_resetDatas.ItemAdded += ResetDatasItemAdded;
			_resetDatas.ItemRemoved += ResetDatasItemRemoved;
			_revisionHistories = new AutomaticObservableCollection<IRevisionHistory>(new ObservableList<IRevisionHistory>());
			_revisionHistories.ItemAdded += RevisionHistoriesItemAdded;
			_revisionHistories.ItemRemoved += RevisionHistoriesItemRemoved;
			_directRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
			_directRoles.ItemAdded += DirectRolesItemAdded;
			_directRoles.ItemRemoved += DirectRolesItemRemoved;
			_subscribedNotifications = new AutomaticObservableCollection<INotification>(new ObservableList<INotification>());
			_subscribedNotifications.ItemAdded += SubscribedNotificationsItemAdded;
			_subscribedNotifications.ItemRemoved += SubscribedNotificationsItemRemoved;
			_triggeredNotifications = new AutomaticObservableCollection<INotification>(new ObservableList<INotification>());
			_triggeredNotifications.ItemAdded += TriggeredNotificationsItemAdded;
			_triggeredNotifications.ItemRemoved += TriggeredNotificationsItemRemoved;
			_triggeredRequireComments = new AutomaticObservableCollection<IRequireComment>(new ObservableList<IRequireComment>());
			_triggeredRequireComments.ItemAdded += TriggeredRequireCommentsItemAdded;
			_triggeredRequireComments.ItemRemoved += TriggeredRequireCommentsItemRemoved;
			_info = new UserInfo();
			PartialClassInitializer<UserBase>.Initialize(this);
		}
		
		/// <summary>
		/// The serialized claims, logins and two-factor settings are read from Info each time, so
		/// they follow the component NHibernate puts in place on load.
		/// </summary>
		[PartialClassInitializer]
		protected virtual void Initialize() {
			AdditionalClaimsHydrator = new ClaimsHydrator(() => Info.AdditionalClaimsData, x => Info.AdditionalClaimsData = x);
			ExternalLoginHydrator = new ExternalLoginHydrator(() => Info.ExternalLoginData, x => Info.ExternalLoginData = x);
			TwoFactorConfigurationHydrator = new TwoFactorConfigurationHydrator(() => Info.TwoFactorConfigurationData, x => Info.TwoFactorConfigurationData = x);
		}
		
		private void AccessRowsItemAdded( IAccessRow item ) {
			item.User = (User)this;
		}
		
		private void AccessRowsItemRemoved( IAccessRow item ) {
			item.User = null;
		}
		
		private void ConfigRulesItemAdded( IConfigRule item ) {
			item.User = (User)this;
		}
		
		private void ConfigRulesItemRemoved( IConfigRule item ) {
			item.User = null;
		}
		
		private void PrivateCredentialGroupsItemAdded( ICredentialGroup item ) {
			item.Owner = (User)this;
		}
		
		private void PrivateCredentialGroupsItemRemoved( ICredentialGroup item ) {
			item.Owner = null;
		}
		
		private void ProxyDatasItemAdded( IProxyData item ) {
			item.User = (User)this;
		}
		
		private void ProxyDatasItemRemoved( IProxyData item ) {
			item.User = null;
		}
		
		private void ProxySessionRecordsItemAdded( IProxySessionRecord item ) {
			item.User = (User)this;
		}
		
		private void ProxySessionRecordsItemRemoved( IProxySessionRecord item ) {
			item.User = null;
		}
		
		private void ResetDatasItemAdded( IResetData item ) {
			item.User = (User)this;
		}
		
		private void ResetDatasItemRemoved( IResetData item ) {
			item.User = null;
		}
		
		private void RevisionHistoriesItemAdded( IRevisionHistory item ) {
			item.User = (User)this;
		}
		
		private void RevisionHistoriesItemRemoved( IRevisionHistory item ) {
			item.User = null;
		}
		
		private void DirectRolesItemAdded( IRole item ) {
			if (!item.DirectUsers.Contains((IUser)this)) {
				item.DirectUsers.Add((IUser)this);
			}
		}
		
		private void DirectRolesItemRemoved( IRole item ) {
			if (item.DirectUsers.Contains((IUser)this)) {
				item.DirectUsers.Remove((IUser)this);
			}
		}
		
		private void SubscribedNotificationsItemAdded( INotification item ) {
			if (!item.RecipientUsers.Contains((IUser)this)) {
				item.RecipientUsers.Add((IUser)this);
			}
		}
		
		private void SubscribedNotificationsItemRemoved( INotification item ) {
			if (item.RecipientUsers.Contains((IUser)this)) {
				item.RecipientUsers.Remove((IUser)this);
			}
		}
		
		private void TriggeredNotificationsItemAdded( INotification item ) {
			if (!item.TriggeringUsers.Contains((IUser)this)) {
				item.TriggeringUsers.Add((IUser)this);
			}
		}
		
		private void TriggeredNotificationsItemRemoved( INotification item ) {
			if (item.TriggeringUsers.Contains((IUser)this)) {
				item.TriggeringUsers.Remove((IUser)this);
			}
		}
		
		private void TriggeredRequireCommentsItemAdded( IRequireComment item ) {
			if (!item.TriggeringUsers.Contains((IUser)this)) {
				item.TriggeringUsers.Add((IUser)this);
			}
		}
		
		private void TriggeredRequireCommentsItemRemoved( IRequireComment item ) {
			if (item.TriggeringUsers.Contains((IUser)this)) {
				item.TriggeringUsers.Remove((IUser)this);
			}
		}
		
		public virtual void SetCredentialAccessToken( ICredentialAccessToken value, SetOptions options ) {
			if (_credentialAccessToken != value) {
				ICredentialAccessToken oldValue = _credentialAccessToken;
				_credentialAccessToken = value;
				if (options.Bidirectional != BooleanOrDefault.False) {
					if (oldValue != null && oldValue.Users.Contains((User)this)) {
						oldValue.Users.Remove((User)this);
					}
					if (value != null && !value.Users.Contains((User)this)) {
						value.Users.Add((User)this);
					}
				}
				NotifyPropertyChanged( CredentialAccessTokenProperty );
			}
		}
		
		public virtual void SetDirectory( IUserDirectory value, SetOptions options ) {
			if (_directory != value) {
				IUserDirectory oldValue = _directory;
				_directory = value;
				if (options.Bidirectional != BooleanOrDefault.False) {
					if (oldValue != null && oldValue.Users.Contains((User)this)) {
						oldValue.Users.Remove((User)this);
					}
					if (value != null && !value.Users.Contains((User)this)) {
						value.Users.Add((User)this);
					}
				}
				NotifyPropertyChanged( DirectoryProperty );
			}
		}
		
		public virtual void SetDirectory( BeltaTor.Model.IUserDirectory value, SetOptions options ) {
			this.SetDirectory( (IUserDirectory)value, options );
		}
		
		public virtual void SetDirectPolicy( IUserPolicy value, SetOptions options ) {
			if (_directPolicy != value) {
				_directPolicy = value;
				NotifyPropertyChanged( DirectPolicyProperty );
			}
		}
		
		public virtual void SetDirectPolicy( BeltaTor.Model.IUserPolicy value, SetOptions options ) {
			this.SetDirectPolicy( (IUserPolicy)value, options );
		}
		
		public override bool Equals( object obj ) {
			return EntityHelper.EntityReferenceEquals( this, obj );
		}
		
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		
		public static bool operator ==( UserBase a, UserBase b ) {
			return EntityHelper.EntityReferenceEquals( a, b );
		}
		
		public static bool operator !=( UserBase a, UserBase b ) {
			return !(a == b);
		}
		
		public virtual string DirectoryQualifiedName() {
			return User.DirectoryQualifiedNameExpr.Invoke( this );
		}
		
		public virtual bool IsLockedOut() {
			return User.IsLockedOutExpr.Invoke( this );
		}
		
		public virtual bool IsDisconnected() {
			return User.IsDisconnectedExpr.Invoke( this );
		}
		
		public virtual UserStatus GetCurrentStatus( IIdentityConfiguration configuration ) {
			return new UserStatus( this, configuration );
		}
		
		public virtual void SetEmail( string email, bool isConfirmed ) {
			Email = email;
			Info.EmailConfirmed = isConfirmed;
		}
		
		public virtual void SetPhoneNumber( string phoneNumber, bool isConfirmed ) {
			Phone = phoneNumber;
			Info.PhoneConfirmed = isConfirmed;
		}
		
		public virtual bool HasLocalPassword() {
			return !string.IsNullOrEmpty( Info.PasswordHash );
		}
		
		public virtual void SetLocalPassword( string password ) {
			Info.PasswordHash = PasswordEncryptor.CreatePasswordHash( password );
		}
		
		public virtual bool VerifyLocalPassword( string password ) {
			return password != null && HasLocalPassword() && PasswordEncryptor.CheckPassword( password, Info.PasswordHash );
		}
		
		public virtual bool VerifySecurityStamp( string stamp ) {
			return Info.SecurityStamp == stamp;
		}
		
		public virtual bool VerifyAccessStamp( string stamp ) {
			return Info.AccessStamp == stamp;
		}
		
		public virtual IEnumerable<TwoFactorConfiguration> GetTwoFactorConfigurations() {
			return TwoFactorConfigurationHydrator.Data;
		}
		
		public virtual TConfig GetTwoFactorConfiguration<TConfig>( string provider ) where TConfig : TwoFactorConfiguration {
			return TwoFactorConfigurationHydrator.GetConfiguration<TConfig>( provider );
		}
		
		public virtual void SetTwoFactorConfiguration<TConfig>( TConfig config ) where TConfig : TwoFactorConfiguration {
			TwoFactorConfigurationHydrator.SetConfiguration( config );
		}
		
		public virtual IEnumerable<Claim> GetAdditionalClaims() {
			return AdditionalClaimsHydrator.Data;
		}
		
		public virtual void AddAdditionalClaim( Claim claim ) {
			AdditionalClaimsHydrator.AddClaim( claim );
		}
		
		public virtual void RemoveAdditionalClaim( Claim claim ) {
			AdditionalClaimsHydrator.RemoveClaim( claim );
		}
		
		public virtual void RemoveAdditionalClaim( Claim claim, bool allIssuers ) {
			AdditionalClaimsHydrator.RemoveClaim( claim, allIssuers );
		}
		
		public virtual void RemoveAdditionalClaim( string type ) {
			AdditionalClaimsHydrator.RemoveClaim( type );
		}
		
		public virtual void RemoveAdditionalClaim( string type, string issuer ) {
			AdditionalClaimsHydrator.RemoveClaim( type, issuer );
		}
		
		public virtual bool HasAdditionalClaim( string type, string value ) {
			return GetAdditionalClaims().Any( x => x.Type == type && x.Value == value );
		}
		
		public virtual bool HasAdditionalClaim( string type, string value, string issuer ) {
			return GetAdditionalClaims().Any( x => x.Type == type && x.Value == value && x.Issuer == issuer );
		}
		
		public virtual IEnumerable<ExternalLoginInfo> GetExternalLogins() {
			return ExternalLoginHydrator.Data;
		}
		
		public virtual void AddLogin( ExternalLoginInfo login ) {
			ExternalLoginHydrator.AddLogin( login );
		}
		
		public virtual void RemoveLogin( string provider ) {
			ExternalLoginHydrator.RemoveLogin( provider );
		}
		
		/// <summary>
		/// A user holds a permission that any of its roles, direct or inherited, holds directly.
		/// </summary>
		public virtual bool HasPermission( Permission permission ) {
			if (permission == null) {
				throw new ArgumentNullException("permission");
			}
			return this.GetEffectiveRoles<IRole>().Any( x => x.HasPermission( permission ) );
		}
		
		/// <summary>
		/// The policy that applies to the user: its own, else its roles', else the configuration's default.
		/// </summary>
		public virtual IUserPolicy GetAppliedUserPolicy( IIdentityConfiguration iic ) {
			return this.GetAppliedPolicy<IUserPolicy>( iic );
		}
		
		/// <summary>
		/// The client configuration rules that apply to the user, in the order they are tried: the user's own rule,
		/// the rules of its roles (direct or inherited) by their sort order, then the default rule.
		/// </summary>
		protected virtual IEnumerable<IConfigRule> MatchingConfigRules() {
			using (var scope = new DataScope(RepoSource.Inherit<IConfigRule>())) {
				var roles = this.GetEffectiveRoles<IRole>().Select( x => x.Id ).ToList();
				var rules = scope.Repository.Linq<IConfigRule>().ToList();
				return rules.Where( x => x.User != null && x.User.Id == Id )
					.Concat( rules.Where( x => x.Role != null && roles.Contains( x.Role.Id ) ).OrderBy( x => x.SortOrder ) )
					.Concat( rules.Where( x => x.IsDefaultConfig ) )
					.ToList();
			}
		}
		
		public virtual IConfigRule FirstMatchingConfigRule() {
			return MatchingConfigRules().FirstOrDefault();
		}
		
		public virtual IClientConfig FirstMatchingConfig( string client ) {
			return MatchingConfigRules().Select( x => x.ClientConfig ).FirstOrDefault( x => x != null && x.Client == client );
		}
		
		public virtual Guid AuditId {
			get { return Id; }
		}
		
		public virtual string AuditName {
			get { return UserName; }
		}
		
		/// <summary>
		/// Entries reached through the user's own access rows.
		/// </summary>
		public virtual List<ICredential> Credentials {
			get { return AccessRows.Select( row => row.CredentialObject ).OfType<ICredential>().ToList(); }
		}
		
		public virtual List<ICredentialGroup> CredentialGroups {
			get { return AccessRows.Select( row => row.CredentialObject ).OfType<ICredentialGroup>().ToList(); }
		}
		
		public virtual int VisibleCredentialsCount {
			get {
				using (var scope = new DataScope()) {
					return VisibleCredentialsCountExpr( this ).Invoke( scope.Repository.Linq<ICredential>() );
				}
			}
		}
		
		public virtual int VisibleCredentialGroupsCount {
			get {
				using (var scope = new DataScope()) {
					return VisibleCredentialGroupsCountExpr( this ).Invoke( scope.Repository.Linq<ICredentialGroup>() );
				}
			}
		}
	}
	#pragma warning restore 169,660
}
