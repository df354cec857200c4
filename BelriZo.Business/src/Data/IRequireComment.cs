using System;
using BeltaTor.Model;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Represents a Require Comment rule for applicable controllers.
    /// </summary>
    public interface IRequireComment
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
        /// Gets or sets the comment trigger associated with the required comment rule.
        /// </summary>
        ICommentTrigger CommentTrigger { get; set; }
        /// <summary>
        /// Sets the comment trigger associated with the required comment rule with options.
        /// </summary>
        void SetCommentTrigger(ICommentTrigger value, SetOptions options);
        /// <summary>
        /// Gets or sets the credential object (i.e. credential or group) associated with the required comment rule.
        /// </summary>
        ICredentialObject CredentialObject { get; set; }
        /// <summary>
        /// Sets the credential object (i.e. credential or group) associated with the required comment rule with options.
        /// </summary>
        void SetCredentialObject(ICredentialObject value, SetOptions options);
        /// <summary>
        /// Gets the observable list of roles that cause the required comment to be necessary.
        /// </summary>
        IObservableList<IRole> TriggeringRoles { get; }
        /// <summary>
        /// Gets the observable list of users that cause the required comment to be necessary.
        /// </summary>
        IObservableList<IUser> TriggeringUsers { get; }
        /// <summary>
        /// Prepares the object for removal and ensures the trigger credential is saved.
        /// </summary>
        void PrepareRequireCommentForRemoval();
        /// <summary>
        /// Returns true if the object still needs to be removed.
        /// </summary>
        bool NeedsRemoval();
    }
}
