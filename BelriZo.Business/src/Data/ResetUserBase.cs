namespace BelriZo.Business.Data {
	using System;
	using System.Linq.Expressions;
	using Castle.ActiveRecord;
	using LinqKit;
	using SelviTia.Support;
	using SelviTia.Support.Wpf;

	/// <summary>
	/// A directory account enrolled for self-service password reset that has no user of its own yet: the
	/// user's name, contact details and account state, and its reset data.
	/// </summary>
	public abstract class ResetUserBase : ModellerRecordBase, IResetUser {
		public const string DirectoryProperty = "Directory";
		public const string DisplayNameProperty = "DisplayName";
		public const string EmailProperty = "Email";
		public const string PhoneProperty = "Phone";
		public const string InfoProperty = "Info";
		public const string UserNameProperty = "UserName";

		/// <summary>
		/// The name qualified with the directory alias, as User.DirectoryQualifiedNameExpr gives it for users.
		/// </summary>
		public static readonly Expression<Func<IResetUser, string>> DirectoryQualifiedNameExpr =
			user => user.Directory == null ? user.UserName : user.UserName + "@" + user.Directory.Alias;

		private IUserDirectory _directory;
		private string _displayName;
		private string _email;
		private string _phone;
		private IUserInfo _info;
		private string _userName;
		private AutomaticObservableCollection<IResetData> _resetDatas;

		public ResetUserBase() {
			_resetDatas = new AutomaticObservableCollection<IResetData>(new ObservableList<IResetData>());
			// The cast throws for any subclass other than ResetUser. ResetDatas is inverse, so
			// ResetData.ResetUser sets the ResetUserId column, and an added item is saved against
			// this user only because of this handler.
			_resetDatas.ItemAdded += item => item.ResetUser = (ResetUser)this;
			// With AllDeleteOrphan, a reset data removed from the list is deleted on the next
			// flush.
			_resetDatas.ItemRemoved += item => item.ResetUser = null;
			// New records start with an empty UserInfo so that SetEmail and SetPhoneNumber can
			// write flags. If Info is set to null, both throw.
			_info = new UserInfo();
			PartialClassInitializer<ResetUserBase>.Initialize(this);
		}

		/// <summary>
		/// Directory and UserName share the unique key ResetUserNameAndDirectory, so a name can
		/// appear at most once per directory.
		/// </summary>
		[BelongsTo("DirectoryId", Access = PropertyAccess.FieldCamelcaseUnderscore, Type = typeof(UserDirectory), UniqueKey = "ResetUserNameAndDirectory")]
		public virtual IUserDirectory Directory {
			get { return _directory; }
			set { SetDirectory(value, SetOptions.Default); }
		}

		public virtual void SetDirectory(IUserDirectory value, SetOptions options) {
			if (_directory == value) return;
			IUserDirectory oldValue = _directory;
			_directory = value;
			if (options.Bidirectional != BooleanOrDefault.False) {
				// Contains checks keep the directory's bag from holding this reset user twice.
				if (oldValue != null && oldValue.ResetUsers.Contains((ResetUser)this)) {
					oldValue.ResetUsers.Remove((ResetUser)this);
				}
				if (value != null && !value.ResetUsers.Contains((ResetUser)this)) {
					value.ResetUsers.Add((ResetUser)this);
				}
			}
			NotifyPropertyChanged(DirectoryProperty);
		}

		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string DisplayName {
			get { return _displayName; }
			set {
				if (_displayName == value) return;
				_displayName = value;
				NotifyPropertyChanged(DisplayNameProperty);
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Email {
			get { return _email; }
			set {
				if (_email == value) return;
				_email = value;
				NotifyPropertyChanged(EmailProperty);
			}
		}

		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore)]
		public virtual string Phone {
			get { return _phone; }
			set {
				if (_phone == value) return;
				_phone = value;
				NotifyPropertyChanged(PhoneProperty);
			}
		}

		[Nested(Access = PropertyAccess.FieldCamelcaseUnderscore, MapType = typeof(UserInfo))]
		public virtual IUserInfo Info {
			get { return _info; }
			set {
				if (_info == value) return;
				_info = value;
				NotifyPropertyChanged(InfoProperty);
			}
		}

		/// <summary>
		/// A database default of "unnamed" applies when no value is given. The column is part of
		/// the per-directory unique key.
		/// </summary>
		[Property(ColumnType = "String", Access = PropertyAccess.FieldCamelcaseUnderscore, NotNull = true, UniqueKey = "ResetUserNameAndDirectory", Default = "unnamed")]
		public virtual string UserName {
			get { return _userName; }
			set {
				if (_userName == value) return;
				_userName = value;
				NotifyPropertyChanged(UserNameProperty);
			}
		}

		private IObservableList<IResetData> ResetDatasInternal {
			get { return _resetDatas.List; }
			set { _resetDatas.List = value; }
		}

		[HasMany(typeof(ResetData), CollectionType = typeof(ObservableBagType<IResetData>), Cascade = ManyRelationCascadeEnum.AllDeleteOrphan, ColumnKey = "ResetUserId", CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse = true, Lazy = true, OptimisticLock = false, RelationType = RelationType.Bag)]
		public virtual IObservableList<IResetData> ResetDatas {
			get { return _resetDatas; }
		}

		public virtual string DirectoryQualifiedName() {
			// UserName "svc" with Alias "lab" gives "svc@lab". Without a directory the result is
			// just "svc".
			return DirectoryQualifiedNameExpr.Invoke(this);
		}

		public virtual void SetEmail(string email, bool isConfirmed) {
			Email = email;
			// The address and its confirmed flag change together, so a new address never carries
			// the old one's confirmation.
			Info.EmailConfirmed = isConfirmed;
		}

		public virtual void SetPhoneNumber(string phoneNumber, bool isConfirmed) {
			Phone = phoneNumber;
			Info.PhoneConfirmed = isConfirmed;
		}

		/// <summary>
		/// A user (not saved) standing for this reset user: same id, names, contact details and account state, in
		/// the same directory, which does not list it.
		/// </summary>
		public virtual IUser CopyToUser() {
			var user = new User();
			user.Id = Id;
			// OneSide leaves the directory's user list unchanged, so the unsaved copy is never
			// added there.
			user.SetDirectory(Directory, SetOptions.OneSide);
			user.UserName = UserName;
			user.DisplayName = DisplayName;
			user.SetEmail(Email, Info.EmailConfirmed);
			user.SetPhoneNumber(Phone, Info.PhoneConfirmed);
			user.Info.PasswordHash = Info.PasswordHash;
			user.Info.UniqueDirectoryId = Info.UniqueDirectoryId;
			user.Info.Disabled = Info.Disabled;
			user.Info.SecurityStamp = Info.SecurityStamp;
			return user;
		}

		public override bool Equals(object obj) {
			return EntityHelper.EntityReferenceEquals(this, obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
