namespace BelriZo.Business.Data
{
    using Castle.ActiveRecord;
    using MelveTec;
    using SelviTia.Support;
    using System;

    /// <summary>
    /// Configuration rule is consisted of sort order property, what config is selected,
    /// user or role which config will be assigned and how long can
    /// configuration be used in case of offline connection..
    /// </summary>
    public abstract class ConfigRuleBase : ModellerRecordBase, IConfigRule
    {
        /// <summary>
        /// Constructor. Calls <see cref="PartialClassInitializer{ConfigRuleBase}.Initialize"/> method.
        /// </summary>
        public ConfigRuleBase()
        {
            PartialClassInitializer<ConfigRuleBase>.Initialize(this);
        }

        /// <summary>
        /// The audit id is the record's own Id.
        /// </summary>
        public virtual Guid AuditId
        {
            get { return Id; }
        }

        /// <summary>
        /// Gets a name required for himself and proper logging.
        /// </summary>
        public virtual string AuditName
        {
            get
            {
                using (DataScope scope = new DataScope())
                {
                    if (ClientConfig == null)
                    {
                        return null;
                    }

                    // The config is fetched again by Id in a new scope rather than read from the
                    // held reference. The result is null when no config is linked or none is
                    // found.
                    var config = scope.Repository.SingleOrDefault<IClientConfig>(ClientConfig.Id);
                    return config == null ? null : config.AuditName;
                }
            }
        }

        /// <summary>
        /// Determines does this rule assigns default configation.
        /// </summary>
        public virtual bool IsDefaultConfig
        {
            // A rule with neither a role nor a user is the default rule, whatever config it points
            // to.
            get { return Role == null && User == null; }
        }

        #region DaysTillOfflineExpiry Persistent Property

        /// <summary>
        /// Property name for <see cref="DaysTillOfflineExpiry"/>.
        /// </summary>
        public const string DaysTillOfflineExpiryProperty = "DaysTillOfflineExpiry";

        private int _daysTillOfflineExpiry;

        /// <summary>
        /// Gets or sets the number of days till the expiry of offline connection.
        /// </summary>
        [Property(ColumnType = "Int32", Access = PropertyAccess.NosetterCamelcaseUnderscore, NotNull = true, Default = "0")]
        public virtual int DaysTillOfflineExpiry
        {
            get { return _daysTillOfflineExpiry; }
            set
            {
                // Notifies only when the value actually changes.
                if (_daysTillOfflineExpiry != value)
                {
                    _daysTillOfflineExpiry = value;
                    NotifyPropertyChanged(DaysTillOfflineExpiryProperty);
                }
            }
        }

        #endregion DaysTillOfflineExpiry Persistent Property

        #region SortOrder Persistent Property

        /// <summary>
        /// Property name for <see cref="SortOrder"/>.
        /// </summary>
        public const string SortOrderProperty = "SortOrder";

        private Nullable<int> _sortOrder;

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        [Property(ColumnType = "Int32", Access = PropertyAccess.NosetterCamelcaseUnderscore)]
        public virtual Nullable<int> SortOrder
        {
            get { return _sortOrder; }
            set
            {
                if (_sortOrder != value)
                {
                    _sortOrder = value;
                    NotifyPropertyChanged(SortOrderProperty);
                }
            }
        }

        #endregion SortOrder Persistent Property

        #region ClientConfig Relationship

        /// <summary>
        /// Property name for <see cref="ClientConfig"/>.
        /// </summary>
        public const string ClientConfigProperty = "ClientConfig";

        private IClientConfig _clientConfig;

        /// <summary>
        /// Sets a value to <see cref="ClientConfig"/>.
        /// </summary>
        /// <param name="value">New value for <see cref="ClientConfig"/>.</param>
        /// <param name="options">Set options.</param>
        public virtual void SetClientConfig(IClientConfig value, SetOptions options)
        {
            // The != here compares interface references, so assigning the instance already held
            // does nothing: no collection sync and no change notification.
            if (_clientConfig != value)
            {
                // The previous config is kept before the field is overwritten so this rule can
                // still be taken out of that config's ConfigRules list.
                var oldOwner = _clientConfig;
                _clientConfig = value;

                // Only an explicit False skips the sync. The ClientConfig setter passes
                // SetOptions.Default, so a plain assignment updates both sides.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    // The Contains checks keep the rule from being added twice and skip removing
                    // it where the other side never held it.
                    if (oldOwner != null && oldOwner.ConfigRules.Contains(this))
                        oldOwner.ConfigRules.Remove(this);

                    if (value != null && !value.ConfigRules.Contains(this))
                        value.ConfigRules.Add(this);
                }
                // Raised only after both sides of the link have been updated.
                NotifyPropertyChanged(ClientConfigProperty);
            }
        }

        /// <summary>
        /// Gets or sets the associated ClientConfig element.
        /// </summary>
        [BelongsTo("ClientConfigId", Access = PropertyAccess.NosetterCamelcaseUnderscore, Type = typeof(ClientConfig))]
        public virtual IClientConfig ClientConfig
        {
            get { return _clientConfig; }
            set { SetClientConfig(value, SetOptions.Default); }
        }

        #endregion ClientConfig Relationship

        #region Role Relationship

        /// <summary>
        /// Property name for <see cref="Role"/>.
        /// </summary>
        public const string RoleProperty = "Role";

        private IRole _role;

        /// <summary>
        /// Sets a value to <see cref="Role"/>.
        /// </summary>
        /// <param name="value">New value for <see cref="Role"/>.</param>
        /// <param name="options">Set options.</param>
        public virtual void SetRole(IRole value, SetOptions options)
        {
            if (_role != value)
            {
                var oldOwner = _role;
                _role = value;

                // Same sync rule as SetClientConfig: an explicit False skips it, and the Role
                // setter's SetOptions.Default keeps both sides in step.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (oldOwner != null && oldOwner.ConfigRules.Contains(this))
                        oldOwner.ConfigRules.Remove(this);

                    if (value != null && !value.ConfigRules.Contains(this))
                        value.ConfigRules.Add(this);
                }
                NotifyPropertyChanged(RoleProperty);
            }
        }

        /// <summary>
        /// Gets or sets the associated Role element.
        /// </summary>
        [BelongsTo("RoleId", Access = PropertyAccess.NosetterCamelcaseUnderscore, Type = typeof(Role))]
        public virtual IRole Role
        {
            get { return _role; }
            set { SetRole(value, SetOptions.Default); }
        }

        #endregion Role Relationship

        #region User Relationship

        /// <summary>
        /// Property name for <see cref="User"/>.
        /// </summary>
        public const string UserProperty = "User";

        private IUser _user;

        /// <summary>
        /// Sets a value to <see cref="User"/>.
        /// </summary>
        /// <param name="value">New value for <see cref="User"/>.</param>
        /// <param name="options">Set options.</param>
        public virtual void SetUser(IUser value, SetOptions options)
        {
            if (_user != value)
            {
                var oldOwner = _user;
                _user = value;

                // Same sync rule as SetClientConfig, applied to the User link.
                if (options.Bidirectional != BooleanOrDefault.False)
                {
                    if (oldOwner != null && oldOwner.ConfigRules.Contains(this))
                        oldOwner.ConfigRules.Remove(this);

                    if (value != null && !value.ConfigRules.Contains(this))
                        value.ConfigRules.Add(this);
                }
                NotifyPropertyChanged(UserProperty);
            }
        }

        /// <summary>
        /// Gets or sets the associated User element.
        /// </summary>
        [BelongsTo("UserId", Access = PropertyAccess.NosetterCamelcaseUnderscore, Type = typeof(User))]
        public virtual IUser User
        {
            get { return _user; }
            set { SetUser(value, SetOptions.Default); }
        }

        #endregion User Relationship

        #region Object identity

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current
        /// <see cref="ConfigRuleBase"/>.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equals and == both use EntityHelper.EntityReferenceEquals, so the two agree.
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. Returns a hash code for the
        /// current <see cref="ConfigRuleBase"/>.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether two <see cref="ConfigRuleBase"/> objects are same.
        /// </summary>
        public static bool operator ==(ConfigRuleBase a, ConfigRuleBase b)
        {
            return EntityHelper.EntityReferenceEquals(a, b);
        }

        /// <summary>
        /// Determines whether two <see cref="ConfigRuleBase"/> objects are not same.
        /// </summary>
        public static bool operator !=(ConfigRuleBase a, ConfigRuleBase b)
        {
            // Built on == so that != is always its exact negation.
            return !(a == b);
        }

        #endregion Object identity
    }
}
