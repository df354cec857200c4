namespace BeltaTor.Model
{
    using Castle.ActiveRecord;
    using Pleasant.Watchers;
    using System;

    /// <summary>
    /// The account state of a user, mapped as a component of the User table (its columns sit
    /// beside the user's own).
    /// </summary>
    public abstract class UserInfoBase : WatcherBase, IUserInfo
    {
        // A new record starts with its stamps: the claims identity carries both, and not every
        // creator (the first administrator, users imported from a directory) renews them.
        private string _accessStamp = Guid.NewGuid().ToString();
        private string _additionalClaimsData;
        private bool _disabled;
        private bool _emailConfirmed;
        private string _externalLoginData;
        private DateTimeOffset? _lockoutEndDate;
        private int _lockoutFailureCount;
        private string _passwordHash;
        private bool _phoneConfirmed;
        private bool _registrationConfirmed;
        private bool _requiresPasswordChange;
        private string _securityStamp = Guid.NewGuid().ToString();
        private string _twoFactorConfigurationData;
        private string _twoFactorDefaultProvider;
        private string _uniqueDirectoryId;

        /// <summary>
        /// Forgives the failed attempts and lifts any lockout.
        /// </summary>
        public virtual void ResetLockout()
        {
            // Each assignment notifies on its own, so listeners may see two changes.
            this.LockoutFailureCount = 0;
            this.LockoutEndDate = null;
        }

        /// <summary>
        /// A new GUID on each call, so the stamp no longer matches the one held by identities
        /// issued earlier.
        /// </summary>
        public virtual void UpdateSecurityStamp()
        {
            this.SecurityStamp = Guid.NewGuid().ToString();
        }

        public virtual void UpdateAccessStamp()
        {
            this.AccessStamp = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Mapped through the backing field, so NHibernate loads and saves values without the
        /// setter and raises no change notifications. Every property here uses the same access.
        /// </summary>
        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string AccessStamp
        {
            get => 
                this._accessStamp;
            set
            {
                // Notifies only on a real change; assigning the current value raises nothing.
                // Every setter in this class follows this rule.
                if (this._accessStamp != value)
                {
                    this._accessStamp = value;
                    this.NotifyPropertyChanged("AccessStamp");
                }
            }
        }

        /// <summary>
        /// Mapped as a CLOB, unlike the plain String columns beside it.
        /// </summary>
        [Property(ColumnType="StringClob", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string AdditionalClaimsData
        {
            get => 
                this._additionalClaimsData;
            set
            {
                if (this._additionalClaimsData != value)
                {
                    this._additionalClaimsData = value;
                    this.NotifyPropertyChanged("AdditionalClaimsData");
                }
            }
        }

        /// <summary>
        /// The Boolean flags here are NotNull with a false schema default, matching a new object's
        /// fields; RegistrationConfirmed differs.
        /// </summary>
        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool Disabled
        {
            get => 
                this._disabled;
            set
            {
                if (this._disabled != value)
                {
                    this._disabled = value;
                    this.NotifyPropertyChanged("Disabled");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool EmailConfirmed
        {
            get => 
                this._emailConfirmed;
            set
            {
                if (this._emailConfirmed != value)
                {
                    this._emailConfirmed = value;
                    this.NotifyPropertyChanged("EmailConfirmed");
                }
            }
        }

        [Property(ColumnType="StringClob", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string ExternalLoginData
        {
            get => 
                this._externalLoginData;
            set
            {
                if (this._externalLoginData != value)
                {
                    this._externalLoginData = value;
                    this.NotifyPropertyChanged("ExternalLoginData");
                }
            }
        }

        /// <summary>
        /// Stored through a UTC user type. Null means no lockout end is set, which is the state
        /// ResetLockout leaves.
        /// </summary>
        [Property(ColumnType="SelviTia.Support.UserTypes.DateTimeOffsetUtcUserType, SelviTia.Support", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual DateTimeOffset? LockoutEndDate
        {
            get => 
                this._lockoutEndDate;
            set
            {
                if (this._lockoutEndDate != value)
                {
                    this._lockoutEndDate = value;
                    this.NotifyPropertyChanged("LockoutEndDate");
                }
            }
        }

        /// <summary>
        /// Never null in the table; zero is both the column default and what ResetLockout sets.
        /// </summary>
        [Property(ColumnType="Int32", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="0")]
        public virtual int LockoutFailureCount
        {
            get => 
                this._lockoutFailureCount;
            set
            {
                if (this._lockoutFailureCount != value)
                {
                    this._lockoutFailureCount = value;
                    this.NotifyPropertyChanged("LockoutFailureCount");
                }
            }
        }

        /// <summary>
        /// The mapping allows null, and a new record has no hash.
        /// </summary>
        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string PasswordHash
        {
            get => 
                this._passwordHash;
            set
            {
                if (this._passwordHash != value)
                {
                    this._passwordHash = value;
                    this.NotifyPropertyChanged("PasswordHash");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool PhoneConfirmed
        {
            get => 
                this._phoneConfirmed;
            set
            {
                if (this._phoneConfirmed != value)
                {
                    this._phoneConfirmed = value;
                    this.NotifyPropertyChanged("PhoneConfirmed");
                }
            }
        }

        /// <summary>
        /// The schema default is true, but the field starts false and a new object writes its
        /// field, so it saves false unless set.
        /// </summary>
        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="true")]
        public virtual bool RegistrationConfirmed
        {
            get => 
                this._registrationConfirmed;
            set
            {
                if (this._registrationConfirmed != value)
                {
                    this._registrationConfirmed = value;
                    this.NotifyPropertyChanged("RegistrationConfirmed");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool RequiresPasswordChange
        {
            get => 
                this._requiresPasswordChange;
            set
            {
                if (this._requiresPasswordChange != value)
                {
                    this._requiresPasswordChange = value;
                    this.NotifyPropertyChanged("RequiresPasswordChange");
                }
            }
        }

        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string SecurityStamp
        {
            get => 
                this._securityStamp;
            set
            {
                if (this._securityStamp != value)
                {
                    this._securityStamp = value;
                    this.NotifyPropertyChanged("SecurityStamp");
                }
            }
        }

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

        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string TwoFactorDefaultProvider
        {
            get => 
                this._twoFactorDefaultProvider;
            set
            {
                if (this._twoFactorDefaultProvider != value)
                {
                    this._twoFactorDefaultProvider = value;
                    this.NotifyPropertyChanged("TwoFactorDefaultProvider");
                }
            }
        }

        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string UniqueDirectoryId
        {
            get => 
                this._uniqueDirectoryId;
            set
            {
                if (this._uniqueDirectoryId != value)
                {
                    this._uniqueDirectoryId = value;
                    this.NotifyPropertyChanged("UniqueDirectoryId");
                }
            }
        }
    }
}
