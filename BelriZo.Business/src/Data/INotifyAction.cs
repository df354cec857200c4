using System;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Represents a rule for notification applied to credentials or groups.
    /// </summary>
    public interface INotifyAction
    : IModellerRecordBase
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
        /// Gets or sets the credential or group being monitored by this rule.
        /// </summary>
        ICredentialObject CredentialObject { get; set; }
        /// <summary>
        /// Sets the credential or group being monitored by this rule with options.
        /// </summary>
        void SetCredentialObject(ICredentialObject value, SetOptions options);
        /// <summary>
        /// Gets or sets the notification which notfies the action.
        /// </summary>
        INotification Notification { get; set; }
        /// <summary>
        /// Sets the notification which notfies the action with options.
        /// </summary>
        void SetNotification(INotification value, SetOptions options);
    }
}
