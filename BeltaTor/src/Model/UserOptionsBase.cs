namespace BeltaTor.Model
{
    using Castle.ActiveRecord;
    using SelviTia.Support;
    using SelviTia.Support.Wpf;

    public abstract class UserOptionsBase : ModellerRecordBase, IUserOptions
    {
        private bool _allowRememberMe;
        private bool _emailConfirmationRequired;
        private bool _manualConfirmationRequired;
        private IUserPolicy _defaultPolicy;
        private AutomaticObservableCollection<IRole> _initialRoles;

        public UserOptionsBase()
        {
            // The collection must exist before PartialClassInitializer runs, so initializers see a
            // non-null list.
            this._initialRoles = new AutomaticObservableCollection<IRole>(new ObservableList<IRole>());
            PartialClassInitializer<UserOptionsBase>.Initialize(this);
        }

        /// <summary>
        /// Called by the DefaultPolicy setter with SetOptions.Default; notifies only when the
        /// reference changes.
        /// </summary>
        public virtual void SetDefaultPolicy(IUserPolicy value, SetOptions options)
        {
            if (this._defaultPolicy != value)
            {
                this._defaultPolicy = value;
                this.NotifyPropertyChanged("DefaultPolicy");
            }
        }

        /// <summary>
        /// Equals and both operators go through EntityHelper.EntityReferenceEquals, so they agree
        /// with each other.
        /// </summary>
        public override bool Equals(object obj)
        {
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(UserOptionsBase a, UserOptionsBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Defined as the negation of ==, so the two never disagree.
        /// </summary>
        public static bool operator !=(UserOptionsBase a, UserOptionsBase b)
        {
            return !(a == b);
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool AllowRememberMe
        {
            get => 
                this._allowRememberMe;
            set
            {
                if (this._allowRememberMe != value)
                {
                    this._allowRememberMe = value;
                    this.NotifyPropertyChanged("AllowRememberMe");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool EmailConfirmationRequired
        {
            get => 
                this._emailConfirmationRequired;
            set
            {
                if (this._emailConfirmationRequired != value)
                {
                    this._emailConfirmationRequired = value;
                    this.NotifyPropertyChanged("EmailConfirmationRequired");
                }
            }
        }

        [Property(ColumnType="Boolean", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Default="false")]
        public virtual bool ManualConfirmationRequired
        {
            get => 
                this._manualConfirmationRequired;
            set
            {
                if (this._manualConfirmationRequired != value)
                {
                    this._manualConfirmationRequired = value;
                    this.NotifyPropertyChanged("ManualConfirmationRequired");
                }
            }
        }

        /// <summary>
        /// NotNull while the field starts null: a policy must be assigned before the options are
        /// saved.
        /// </summary>
        [BelongsTo("DefaultPolicyId", Access=PropertyAccess.FieldCamelcaseUnderscore, NotNull=true, Type=typeof(UserPolicy))]
        public virtual IUserPolicy DefaultPolicy
        {
            get => 
                this._defaultPolicy;
            set => 
                this.SetDefaultPolicy(value, SetOptions.Default);
        }

        /// <summary>
        /// Setting swaps only the list inside the wrapper; the object InitialRoles returns stays
        /// the same instance.
        /// </summary>
        private IObservableList<IRole> InitialRolesInternal
        {
            get => 
                this._initialRoles.List;
            set => 
                this._initialRoles.List = value;
        }

        /// <summary>
        /// The roles a new account is given; each role row points at the options through UserOptionsId.
        /// </summary>
        [HasMany(typeof(Role), ColumnKey="UserOptionsId", Lazy=true, CustomAccess="BeltaTor.Model.IdentityModelInternalPropertyAccessor, BeltaTor", CollectionType=typeof(ObservableBagType<IRole>), RelationType=RelationType.Bag, OptimisticLock=false)]
        public virtual IObservableList<IRole> InitialRoles =>
            this._initialRoles;
    }
}
