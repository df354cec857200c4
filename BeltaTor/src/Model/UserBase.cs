namespace BeltaTor.Model
{
    using BeltaTor.TwoFactor;
    using Castle.ActiveRecord;
    using LinqKit;
    using Pleasant.Authorization;
    using Pleasant.Extensions;
    using Pleasant.Security;
    using SelviTia.Support;
    using SelviTia.Support.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Claims;

    public abstract class UserBase : ModellerRecordBase, IUser
    {
        private string _displayName;
        private string _email;
        private string _phone;
        private string _userName;
        private IUserDirectory _directory;
        private IUserPolicy _directPolicy;
        private IUserInfo _info;
        private AutomaticObservableCollection<IRole> _directRoles;
        protected ClaimsHydrator AdditionalClaimsHydrator;
        protected ExternalLoginHydrator ExternalLoginHydrator;
        protected TwoFactorConfigurationHydrator TwoFactorConfigurationHydrator;

        public UserBase()
        {
            this._directRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
            this._directRoles.ItemAdded += new Action<IRole>(this.DirectRolesItemAdded);
            this._directRoles.ItemRemoved += new Action<IRole>(this.DirectRolesItemRemoved);
            this._info = new UserInfo();
            PartialClassInitializer<UserBase>.Initialize(this);
        }

        /// <summary>
        /// The serialized claims, logins and two-factor settings are read from Info each time, so
        /// they follow the component NHibernate puts in place on load.
        /// </summary>
        [PartialClassInitializer]
        protected virtual void Initialize()
        {
            this.AdditionalClaimsHydrator = new ClaimsHydrator(() => this.Info.AdditionalClaimsData, x => this.Info.AdditionalClaimsData = x);
            this.ExternalLoginHydrator = new ExternalLoginHydrator(() => this.Info.ExternalLoginData, x => this.Info.ExternalLoginData = x);
            this.TwoFactorConfigurationHydrator = new TwoFactorConfigurationHydrator(() => this.Info.TwoFactorConfigurationData, x => this.Info.TwoFactorConfigurationData = x);
        }

        private void DirectRolesItemAdded(IRole item)
        {
            if (!item.DirectUsers.Contains(this))
            {
                item.DirectUsers.Add(this);
            }
        }

        private void DirectRolesItemRemoved(IRole item)
        {
            if (item.DirectUsers.Contains(this))
            {
                item.DirectUsers.Remove(this);
            }
        }

        public virtual string DirectoryQualifiedName()
        {
            return User.DirectoryQualifiedNameExpr.Invoke(this);
        }

        public virtual bool IsLockedOut()
        {
            return User.IsLockedOutExpr.Invoke(this);
        }

        public virtual bool IsDisconnected()
        {
            return User.IsDisconnectedExpr.Invoke(this);
        }

        public virtual UserStatus GetCurrentStatus(IIdentityConfiguration configuration)
        {
            return new UserStatus(this, configuration);
        }

        public virtual void SetEmail(string email, bool isConfirmed)
        {
            this.Email = email;
            this.Info.EmailConfirmed = isConfirmed;
        }

        public virtual void SetPhoneNumber(string phoneNumber, bool isConfirmed)
        {
            this.Phone = phoneNumber;
            this.Info.PhoneConfirmed = isConfirmed;
        }

        public virtual bool HasLocalPassword()
        {
            return !string.IsNullOrEmpty(this.Info.PasswordHash);
        }

        /// <summary>
        /// Stores a salted hash of the password, in the form the earlier user tables kept theirs.
        /// </summary>
        public virtual void SetLocalPassword(string password)
        {
            this.Info.PasswordHash = PasswordEncryptor.CreatePasswordHash(password);
        }

        public virtual bool VerifyLocalPassword(string password)
        {
            return password != null && this.HasLocalPassword() && PasswordEncryptor.CheckPassword(password, this.Info.PasswordHash);
        }

        public virtual bool VerifySecurityStamp(string stamp)
        {
            return this.Info.SecurityStamp == stamp;
        }

        public virtual bool VerifyAccessStamp(string stamp)
        {
            return this.Info.AccessStamp == stamp;
        }

        public virtual IEnumerable<TwoFactorConfiguration> GetTwoFactorConfigurations()
        {
            return this.TwoFactorConfigurationHydrator.Data;
        }

        public virtual TConfig GetTwoFactorConfiguration<TConfig>(string provider) where TConfig : TwoFactorConfiguration
        {
            return this.TwoFactorConfigurationHydrator.GetConfiguration<TConfig>(provider);
        }

        public virtual void SetTwoFactorConfiguration<TConfig>(TConfig config) where TConfig : TwoFactorConfiguration
        {
            this.TwoFactorConfigurationHydrator.SetConfiguration(config);
        }

        public virtual IEnumerable<Claim> GetAdditionalClaims()
        {
            return this.AdditionalClaimsHydrator.Data;
        }

        public virtual void AddAdditionalClaim(Claim claim)
        {
            this.AdditionalClaimsHydrator.AddClaim(claim);
        }

        public virtual void RemoveAdditionalClaim(Claim claim)
        {
            this.AdditionalClaimsHydrator.RemoveClaim(claim);
        }

        public virtual void RemoveAdditionalClaim(Claim claim, bool allIssuers)
        {
            this.AdditionalClaimsHydrator.RemoveClaim(claim, allIssuers);
        }

        public virtual void RemoveAdditionalClaim(string type)
        {
            this.AdditionalClaimsHydrator.RemoveClaim(type);
        }

        public virtual void RemoveAdditionalClaim(string type, string issuer)
        {
            this.AdditionalClaimsHydrator.RemoveClaim(type, issuer);
        }

        public virtual bool HasAdditionalClaim(string type, string value)
        {
            return this.GetAdditionalClaims().Any(x => x.Type == type && x.Value == value);
        }

        public virtual bool HasAdditionalClaim(string type, string value, string issuer)
        {
            return this.GetAdditionalClaims().Any(x => x.Type == type && x.Value == value && x.Issuer == issuer);
        }

        public virtual IEnumerable<ExternalLoginInfo> GetExternalLogins()
        {
            return this.ExternalLoginHydrator.Data;
        }

        public virtual void AddLogin(ExternalLoginInfo login)
        {
            this.ExternalLoginHydrator.AddLogin(login);
        }

        public virtual void RemoveLogin(string provider)
        {
            this.ExternalLoginHydrator.RemoveLogin(provider);
        }

        /// <summary>
        /// A user holds a permission that any of its roles, direct or inherited, holds directly.
        /// </summary>
        public virtual bool HasPermission(Permission permission)
        {
            if (permission == null)
            {
                throw new ArgumentNullException("permission");
            }
            return this.GetEffectiveRoles<IRole>().Any(x => x.HasPermission(permission));
        }

        public virtual void SetDirectory(IUserDirectory value, SetOptions options)
        {
            if (this._directory != value)
            {
                IUserDirectory oldValue = this._directory;
                this._directory = value;
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if ((oldValue != null) && oldValue.Users.Contains((User)this))
                    {
                        oldValue.Users.Remove((User)this);
                    }
                    if ((value != null) && !value.Users.Contains((User)this))
                    {
                        value.Users.Add((User)this);
                    }
                }
                this.NotifyPropertyChanged("Directory");
            }
        }

        public virtual void SetDirectPolicy(IUserPolicy value, SetOptions options)
        {
            if (this._directPolicy != value)
            {
                this._directPolicy = value;
                this.NotifyPropertyChanged("DirectPolicy");
            }
        }

        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(UserBase a, UserBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator !=(UserBase a, UserBase b)
        {
            return !(a == b);
        }

        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string DisplayName
        {
            get => 
                this._displayName;
            set
            {
                if (this._displayName != value)
                {
                    this._displayName = value;
                    this.NotifyPropertyChanged("DisplayName");
                }
            }
        }

        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Email
        {
            get => 
                this._email;
            set
            {
                if (this._email != value)
                {
                    this._email = value;
                    this.NotifyPropertyChanged("Email");
                }
            }
        }

        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Phone
        {
            get => 
                this._phone;
            set
            {
                if (this._phone != value)
                {
                    this._phone = value;
                    this.NotifyPropertyChanged("Phone");
                }
            }
        }

        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, UniqueKey="UserNameAndDirectory", Default="unnamed")]
        public virtual string UserName
        {
            get => 
                this._userName;
            set
            {
                if (this._userName != value)
                {
                    this._userName = value;
                    this.NotifyPropertyChanged("UserName");
                }
            }
        }

        [BelongsTo("DirectoryId", Access=PropertyAccess.FieldCamelcaseUnderscore, UniqueKey="UserNameAndDirectory", Type=typeof(UserDirectory))]
        public virtual IUserDirectory Directory
        {
            get => 
                this._directory;
            set => 
                this.SetDirectory(value, SetOptions.Default);
        }

        [BelongsTo("DirectPolicyId", Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(UserPolicy))]
        public virtual IUserPolicy DirectPolicy
        {
            get => 
                this._directPolicy;
            set => 
                this.SetDirectPolicy(value, SetOptions.Default);
        }

        /// <summary>
        /// The account state lives in the User table's own columns.
        /// </summary>
        [Nested(Access=PropertyAccess.FieldCamelcaseUnderscore, MapType=typeof(UserInfo))]
        public virtual IUserInfo Info
        {
            get => 
                this._info;
            set
            {
                if (this._info != value)
                {
                    this._info = value;
                    this.NotifyPropertyChanged("Info");
                }
            }
        }

        private IObservableList<IRole> DirectRolesInternal
        {
            get => 
                this._directRoles.List;
            set => 
                this._directRoles.List = value;
        }

        /// <summary>
        /// UserToRole rows are written from this side; Role.DirectUsers is the inverse.
        /// </summary>
        [HasAndBelongsToMany(typeof(Role), ColumnKey="UserId", Table="UserToRole", ColumnRef="RoleId", Lazy=true, CustomAccess="BeltaTor.Model.IdentityModelInternalPropertyAccessor, BeltaTor", CollectionType=typeof(ObservableIdentifierBagType<IRole>), RelationType=RelationType.IdBag, OptimisticLock=false), CollectionID(CollectionIDType.GuidComb, "Id", "Guid")]
        public virtual IObservableList<IRole> DirectRoles =>
            this._directRoles;
    }
}
