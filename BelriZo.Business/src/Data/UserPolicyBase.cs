namespace BelriZo.Business.Data
{
    using BeltaTor.TwoFactor;
    using Castle.ActiveRecord;
    using BeltaTor.Model;
    using SelviTia.Support;
    using SelviTia.Support.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The identity model's user policy in the BelriZo model, with the challenge policy of self-service reset.
    /// </summary>
    public abstract class UserPolicyBase : ModellerRecordBase, IUserPolicy, IAuditNamed
    {
        private IChallengePolicy _challengePolicy;
        private bool _lockoutUserAlertEnabled;
        private IpFilteringAction _defaultAction;
        private readonly AutomaticObservableCollection<IIpFilteringPolicy> _ipFilteringPolicies;
        private bool _canModifyDisplayName;
        private bool _canModifyEmailAddress;
        private bool _canModifyPhone;
        private bool _lockoutAlertEnabled;
        private TimeSpan? _lockoutDuration;
        private bool _lockoutEnabled;
        private int _lockoutMaxFailures;
        private TimeSpan _loginTimeout;
        private string _name;
        private TimeSpan _oAuthTokenTimeout;
        private int? _passwordMaxLength;
        private int _passwordMinDigits;
        private int _passwordMinLength;
        private int _passwordMinLower;
        private int _passwordMinSpecial;
        private int _passwordMinUpper;
        private int _passwordMinVariety;
        private bool _twoFactorAllowRemember;
        private string _twoFactorConfigurationData;
        private bool _twoFactorRequired;
        /// <summary>
        /// This is set by Initialize, not the constructor, and stays null until
        /// PartialClassInitializer has run.
        /// </summary>
        protected TwoFactorConfigurationHydrator TwoFactorConfigurationHydrator;

        /// <summary>
        /// A new policy starts with the column defaults: passwords of at least 1 character, sessions
        /// and tokens of 30 minutes, lockout off with 5 failures allowed when it is turned on, and
        /// the account may edit its details.
        /// </summary>
        public UserPolicyBase()
        {
            // These values must stay equal to the Default of each column mapping below, so an
            // unsaved object and a new row agree.
            this._passwordMinLength = 1;
            this._canModifyDisplayName = true;
            this._canModifyEmailAddress = true;
            this._canModifyPhone = true;
            this._lockoutMaxFailures = 5;
            this._loginTimeout = TimeSpan.FromMinutes(30);
            this._oAuthTokenTimeout = TimeSpan.FromMinutes(30);
            // The filtering list keeps the back-reference in step: an added item points at this
            // policy, and a removed one points at null.
            this._ipFilteringPolicies = new AutomaticObservableCollection<IIpFilteringPolicy>(new ObservableList<IIpFilteringPolicy>());
            this._ipFilteringPolicies.ItemAdded += item => item.UserPolicy = (UserPolicy)this;
            this._ipFilteringPolicies.ItemRemoved += item => item.UserPolicy = null;
            // Runs last, after the fields and events exist. Initialize below carries the
            // initializer attribute and creates the two-factor hydrator.
            PartialClassInitializer<UserPolicyBase>.Initialize(this);
        }

        [PartialClassInitializer]
        protected virtual void Initialize()
        {
            // The hydrator reads and writes through the TwoFactorConfigurationData property, not
            // the field, so its writes raise the change notice.
            this.TwoFactorConfigurationHydrator = new TwoFactorConfigurationHydrator(() => this.TwoFactorConfigurationData, x => this.TwoFactorConfigurationData = x);
        }

        public virtual IEnumerable<TwoFactorPolicyConfiguration> GetTwoFactorConfigurations()
        {
            // Cast is lazy, so an item that is not a TwoFactorPolicyConfiguration throws
            // InvalidCastException only when the result is enumerated.
            return this.TwoFactorConfigurationHydrator.Data.Cast<TwoFactorPolicyConfiguration>();
        }

        public virtual TConfig GetTwoFactorConfiguration<TConfig>(string provider) where TConfig : TwoFactorPolicyConfiguration
        {
            return this.TwoFactorConfigurationHydrator.GetConfiguration<TConfig>(provider);
        }

        public virtual void SetTwoFactorConfiguration<TConfig>(TConfig config) where TConfig : TwoFactorPolicyConfiguration
        {
            this.TwoFactorConfigurationHydrator.SetConfiguration(config);
        }

        /// <summary>
        /// Equals and both operators share EntityHelper.EntityReferenceEquals, so == and Equals
        /// give the same answer.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(UserPolicyBase a, UserPolicyBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        public static bool operator !=(UserPolicyBase a, UserPolicyBase b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The column default true matches the constructor, and all three CanModify flags start the
        /// same way.
        /// </summary>
        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="true")]
        public virtual bool CanModifyDisplayName
        {
            get => 
                this._canModifyDisplayName;
            set
            {
                if (this._canModifyDisplayName != value)
                {
                    this._canModifyDisplayName = value;
                    this.NotifyPropertyChanged("CanModifyDisplayName");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="true")]
        public virtual bool CanModifyEmailAddress
        {
            get => 
                this._canModifyEmailAddress;
            set
            {
                if (this._canModifyEmailAddress != value)
                {
                    this._canModifyEmailAddress = value;
                    this.NotifyPropertyChanged("CanModifyEmailAddress");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="true")]
        public virtual bool CanModifyPhone
        {
            get => 
                this._canModifyPhone;
            set
            {
                if (this._canModifyPhone != value)
                {
                    this._canModifyPhone = value;
                    this.NotifyPropertyChanged("CanModifyPhone");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool LockoutAlertEnabled
        {
            get => 
                this._lockoutAlertEnabled;
            set
            {
                if (this._lockoutAlertEnabled != value)
                {
                    this._lockoutAlertEnabled = value;
                    this.NotifyPropertyChanged("LockoutAlertEnabled");
                }
            }
        }

        /// <summary>
        /// There is no NotNull mapping, so a policy may store no lockout duration at all.
        /// </summary>
        [Property(ColumnType="TimeSpan", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual TimeSpan? LockoutDuration
        {
            get => 
                this._lockoutDuration;
            set
            {
                if (this._lockoutDuration != value)
                {
                    this._lockoutDuration = value;
                    this.NotifyPropertyChanged("LockoutDuration");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool LockoutEnabled
        {
            get => 
                this._lockoutEnabled;
            set
            {
                if (this._lockoutEnabled != value)
                {
                    this._lockoutEnabled = value;
                    this.NotifyPropertyChanged("LockoutEnabled");
                }
            }
        }

        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="5")]
        public virtual int LockoutMaxFailures
        {
            get => 
                this._lockoutMaxFailures;
            set
            {
                if (this._lockoutMaxFailures != value)
                {
                    this._lockoutMaxFailures = value;
                    this.NotifyPropertyChanged("LockoutMaxFailures");
                }
            }
        }

        /// <summary>
        /// TimeSpan is stored as ticks: 18,000,000,000 × 100 ns = 1,800 s = 30 minutes, matching
        /// the constructor.
        /// </summary>
        [Property(ColumnType="TimeSpan", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="18000000000")]
        public virtual TimeSpan LoginTimeout
        {
            get => 
                this._loginTimeout;
            set
            {
                if (this._loginTimeout != value)
                {
                    this._loginTimeout = value;
                    this.NotifyPropertyChanged("LoginTimeout");
                }
            }
        }

        /// <summary>
        /// NotNull with column default unnamed. UserPolicy overrides this setter to trim, and
        /// AuditName reads this value.
        /// </summary>
        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="unnamed")]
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

        /// <summary>
        /// Same 30-minute default in ticks as LoginTimeout.
        /// </summary>
        [Property(ColumnType="TimeSpan", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="18000000000")]
        public virtual TimeSpan OAuthTokenTimeout
        {
            get => 
                this._oAuthTokenTimeout;
            set
            {
                if (this._oAuthTokenTimeout != value)
                {
                    this._oAuthTokenTimeout = value;
                    this.NotifyPropertyChanged("OAuthTokenTimeout");
                }
            }
        }

        /// <summary>
        /// The only nullable password rule: null stores no maximum, while the minimums default to 0
        /// or 1.
        /// </summary>
        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual int? PasswordMaxLength
        {
            get => 
                this._passwordMaxLength;
            set
            {
                if (this._passwordMaxLength != value)
                {
                    this._passwordMaxLength = value;
                    this.NotifyPropertyChanged("PasswordMaxLength");
                }
            }
        }

        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="0")]
        public virtual int PasswordMinDigits
        {
            get => 
                this._passwordMinDigits;
            set
            {
                if (this._passwordMinDigits != value)
                {
                    this._passwordMinDigits = value;
                    this.NotifyPropertyChanged("PasswordMinDigits");
                }
            }
        }

        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="1")]
        public virtual int PasswordMinLength
        {
            get => 
                this._passwordMinLength;
            set
            {
                if (this._passwordMinLength != value)
                {
                    this._passwordMinLength = value;
                    this.NotifyPropertyChanged("PasswordMinLength");
                }
            }
        }

        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="0")]
        public virtual int PasswordMinLower
        {
            get => 
                this._passwordMinLower;
            set
            {
                if (this._passwordMinLower != value)
                {
                    this._passwordMinLower = value;
                    this.NotifyPropertyChanged("PasswordMinLower");
                }
            }
        }

        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="0")]
        public virtual int PasswordMinSpecial
        {
            get => 
                this._passwordMinSpecial;
            set
            {
                if (this._passwordMinSpecial != value)
                {
                    this._passwordMinSpecial = value;
                    this.NotifyPropertyChanged("PasswordMinSpecial");
                }
            }
        }

        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="0")]
        public virtual int PasswordMinUpper
        {
            get => 
                this._passwordMinUpper;
            set
            {
                if (this._passwordMinUpper != value)
                {
                    this._passwordMinUpper = value;
                    this.NotifyPropertyChanged("PasswordMinUpper");
                }
            }
        }

        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="0")]
        public virtual int PasswordMinVariety
        {
            get => 
                this._passwordMinVariety;
            set
            {
                if (this._passwordMinVariety != value)
                {
                    this._passwordMinVariety = value;
                    this.NotifyPropertyChanged("PasswordMinVariety");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool TwoFactorAllowRemember
        {
            get => 
                this._twoFactorAllowRemember;
            set
            {
                if (this._twoFactorAllowRemember != value)
                {
                    this._twoFactorAllowRemember = value;
                    this.NotifyPropertyChanged("TwoFactorAllowRemember");
                }
            }
        }

        /// <summary>
        /// Raw text that the hydrator reads and writes. It is a StringClob column with no NotNull
        /// mapping, so null is allowed.
        /// </summary>
        [Property(ColumnType="StringClob", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string TwoFactorConfigurationData
        {
            get => 
                this._twoFactorConfigurationData;
            set
            {
                if (this._twoFactorConfigurationData != value)
                {
                    this._twoFactorConfigurationData = value;
                    this.NotifyPropertyChanged("TwoFactorConfigurationData");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool TwoFactorRequired
        {
            get => 
                this._twoFactorRequired;
            set
            {
                if (this._twoFactorRequired != value)
                {
                    this._twoFactorRequired = value;
                    this.NotifyPropertyChanged("TwoFactorRequired");
                }
            }
        }

        /// <summary>
        /// There is no NotNull mapping, so a policy may have no challenge policy.
        /// </summary>
        [BelongsTo("ChallengePolicyId", Access=PropertyAccess.FieldCamelcaseUnderscore, Type=typeof(ChallengePolicy))]
        public virtual IChallengePolicy ChallengePolicy
        {
            get => 
                this._challengePolicy;
            set => 
                this.SetChallengePolicy(value, SetOptions.Default);
        }

        /// <summary>
        /// The field and value are interface-typed, so != compares references. The field is written
        /// before either list changes, so a call back into this method with the same value stops at
        /// that check.
        /// </summary>
        public virtual void SetChallengePolicy(IChallengePolicy value, SetOptions options)
        {
            if (this._challengePolicy != value)
            {
                IChallengePolicy oldValue = this._challengePolicy;
                this._challengePolicy = value;
                // Unless Bidirectional is False, the old and new challenge policies' UserPolicies
                // lists are updated too. Contains keeps each list from gaining or losing this
                // twice.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if ((oldValue != null) && oldValue.UserPolicies.Contains(this))
                    {
                        oldValue.UserPolicies.Remove(this);
                    }
                    if ((value != null) && !value.UserPolicies.Contains(this))
                    {
                        value.UserPolicies.Add(this);
                    }
                }
                this.NotifyPropertyChanged("ChallengePolicy");
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool LockoutUserAlertEnabled
        {
            get => 
                this._lockoutUserAlertEnabled;
            set
            {
                if (this._lockoutUserAlertEnabled != value)
                {
                    this._lockoutUserAlertEnabled = value;
                    this.NotifyPropertyChanged("LockoutUserAlertEnabled");
                }
            }
        }

        /// <summary>
        /// Persisted through a custom enum user type with column default Allow.
        /// </summary>
        [Property(ColumnType="BelriZo.Business.Data.BelriZoModelEnumStringUserTypeIpFilteringAction, BelriZo.Business", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="Allow")]
        public virtual IpFilteringAction DefaultAction
        {
            get => 
                this._defaultAction;
            set
            {
                if (this._defaultAction != value)
                {
                    this._defaultAction = value;
                    this.NotifyPropertyChanged("DefaultAction");
                }
            }
        }

        private IObservableList<IIpFilteringPolicy> IpFilteringPoliciesInternal
        {
            get => 
                this._ipFilteringPolicies.List;
            set => 
                this._ipFilteringPolicies.List = value;
        }

        /// <summary>
        /// Inverse with AllDeleteOrphan: each item's UserPolicyId comes from its own UserPolicy
        /// reference. Items are saved and deleted with the policy, and one removed from the list is
        /// deleted.
        /// </summary>
        [HasMany(typeof(IpFilteringPolicy), ColumnKey="UserPolicyId", Cascade=ManyRelationCascadeEnum.AllDeleteOrphan, Inverse=true, Lazy=true, CustomAccess="BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", CollectionType=typeof(ObservableBagType<IIpFilteringPolicy>), RelationType=RelationType.Bag, OptimisticLock=false)]
        public virtual IObservableList<IIpFilteringPolicy> IpFilteringPolicies =>
            this._ipFilteringPolicies;

        /// <summary>
        /// Audit entries take the record Id and the current Name.
        /// </summary>
        public virtual Guid AuditId => 
            this.Id;

        public virtual string AuditName => 
            this.Name;
    }
}
