/*
 * Holds a notification trigger's persisted state: two boolean flags, a lazily loaded bag of
 * notifications, and an audit identity taken from the inherited Id and Name. A flag setter raises
 * a change notification only when the stored value actually changes, and it passes the
 * property-name constants so listeners can match on them. The notification bag sits inside an
 * observable collection wrapper. Its add and remove events set or clear each notification's
 * back-reference to this trigger. The mapping marks the bag inverse, so that back-reference on the
 * notification side is what gets persisted.
 */
using System;
using Castle.ActiveRecord;
using Pleasant;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    public abstract class NotificationTriggerBase : CredObjAction, INotificationTrigger, IAuditNamed
    {
        public const string DuplicateEntryProperty = "DuplicateEntry";
        public const string ExpiringPasswordProperty = "ExpiringPassword";
        public const string NotificationsProperty = "Notifications";
        #region Property definitions

        private bool _duplicateEntry;
        /// <summary>
        /// Field access means a load from the database writes _duplicateEntry directly and raises
        /// no change notification; the column itself defaults to false.
        /// </summary>
        [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore, Default = "false")]
        public virtual bool DuplicateEntry
        {
            get { return _duplicateEntry; }
            set
            {
                if (_duplicateEntry != value)
                {
                    _duplicateEntry = value;
                    NotifyPropertyChanged(DuplicateEntryProperty);
                }
            }
        }

        private bool _expiringPassword;
        /// <summary>
        /// Unlike DuplicateEntry, this column mapping declares no default value.
        /// </summary>
        [Property(ColumnType = "Boolean", Access = PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ExpiringPassword
        {
            get { return _expiringPassword; }
            set
            {
                if (_expiringPassword != value)
                {
                    _expiringPassword = value;
                    NotifyPropertyChanged(ExpiringPasswordProperty);
                }
            }
        }

        private AutomaticObservableCollection<INotification> _notifications;

        /// <summary>
        /// Setting this swaps the list inside the wrapper rather than replacing _notifications, so
        /// the constructor's event subscriptions stay attached.
        /// </summary>
        private IObservableList<INotification> NotificationsInternal { get { return _notifications.List; } set { _notifications.List = value; } }
        [HasMany(typeof(Notification), RelationType = RelationType.Bag, Lazy = true, CollectionType = typeof(ObservableBagType<INotification>), ColumnKey = "NotificationTriggerId", OptimisticLock = false, CustomAccess = "BelriZo.Business.Data.BelriZoModelInternalPropertyAccessor, BelriZo.Business", Inverse = true)]
        public virtual IObservableList<INotification> Notifications { get { return _notifications; } }

        #endregion
        public NotificationTriggerBase ()
        {
            _notifications = new AutomaticObservableCollection<INotification>(new ObservableList<INotification>());
            _notifications.ItemAdded += NotificationsItemAdded;
            _notifications.ItemRemoved += NotificationsItemRemoved;
            PartialClassInitializer<NotificationTriggerBase>.Initialize(this);
        }

        private void NotificationsItemAdded(INotification item)
        {
            // The cast through object compiles from the abstract base, but it throws
            // InvalidCastException at run time unless this instance is a NotificationTrigger.
            item.NotificationTrigger = (NotificationTrigger)(object)this;
        }

        private void NotificationsItemRemoved(INotification item)
        {
            item.NotificationTrigger = null;
        }

        /// <summary>
        /// Provides Id for audits
        /// </summary>
        public virtual Guid AuditId
        {
            get { return Id; }
        }

        /// <summary>
        /// Provides Name for audits
        /// </summary>
        public virtual string AuditName
        {
            get { return Name; }
        }
    }
}
