using System;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Represents a notification setting in applicable controllers.
    /// </summary>
    public interface INotification
    : IModellerRecordBase, IAuditNamed
    {
        /// <summary>
        /// Gets or sets the unique identifier of the object.
        /// </summary>
        new Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the creation date of the record.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the last modified date of the record.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of this record.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the name of the notification object.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Gets or sets the time span between when the password is considered
        /// "almost" expired.
        /// </summary>
        TimeSpan? PasswordExpireLeadTime { get; set; }
        /// <summary>
        /// Gets the collection of actions being noited for upon a notification
        /// </summary>
        IObservableList<INotifyAction> NotifyActions { get; }
        /// <summary>
        /// Gets or sets the credential object being monitored by this notification.
        /// </summary>
        ICredentialObject CredentialObject { get; set; }
        /// <summary>
        /// Sets the credential object being monitored by this notification with options.
        /// </summary>
        void SetCredentialObject(ICredentialObject value, SetOptions options);
        /// <summary>
        /// Gets or sets the notification trigger.
        /// </summary>
        INotificationTrigger NotificationTrigger { get; set; }
        /// <summary>
        /// Sets the notification trigger with options.
        /// </summary>
        void SetNotificationTrigger(INotificationTrigger value, SetOptions options);
        /// <summary>
        /// Gets the observable list of roles which receive the notification.
        /// </summary>
        IObservableList<IRole> RecipientRoles { get; }
        /// <summary>
        /// Gets the observable list of roles that cause the notification.
        /// </summary>
        IObservableList<IRole> TriggeringRoles { get; }
        /// <summary>
        /// Gets the observable list of users who receive the notification.
        /// </summary>
        IObservableList<IUser> RecipientUsers { get; }
        /// <summary>
        /// Gets the observable list of users who cause the notification.
        /// </summary>
        IObservableList<IUser> TriggeringUsers { get; }
        /// <summary>
        /// Prepares the object for removal and ensures the trigger credential is saved.
        /// </summary>
        void PrepareNotificationForRemoval();
        /// <summary>
        /// Returns true if the object still needs to be removed.
        /// </summary>
        bool NeedsRemoval();
    }
}
