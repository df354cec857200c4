/*
 * Common shape of credential entries and groups: record fields, timestamps, naming, notes, proxy
 * placeholders and inheritance blocking. It also holds child lists for access rows, custom fields,
 * attachments, notifications, comment requirements and tags. Beyond these, it exposes per-user and
 * per-role permission lookups, a full path, and ancestor and descendant lists with visible-only
 * variants.
 */
using BelriZo.Licensing;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.Data
{
    public interface ICredentialObject : IModellerRecordBase, IAuditNamed
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        DateTimeOffset Created { get; set; }
        DateTimeOffset? Expires { get; set; }
        DateTimeOffset Modified { get; set; }
        string Name { get; set; }
        string Notes { get; set; }
        bool PermissionInheritanceBlocked { get; set; }
        string ProxyPlaceholderPassword { get; set; }
        string ProxyPlaceholderUsername { get; set; }
        string UniqueIdentifier { get; set; }

        IObservableList<IAccessRow> AccessRows { get; }

        IObservableList<ICustomField> CustomFields { get; }

        IObservableList<IFileAttachment> FileAttachments { get; }

        IObservableList<INotification> Notifications { get; }

        IObservableList<INotifyAction> NotifyActions { get; }

        IObservableList<IRequireComment> RequireComments { get; }

        ICredentialHost ScheduledCredentialHost { get; set; }

        void SetScheduledCredentialHost(ICredentialHost value, SetOptions options);
        ICredentialObject Self { get; }

        /// <summary>
        /// UserAccess and RoleAccess each return an IPermissionSet, one keyed by user and one by
        /// role.
        /// </summary>
        IPermissionSet UserAccess(IUser user);

        IPermissionSet RoleAccess(IRole role);
        string FullPath { get; }

        IObservableList<ICredentialObject> Descendants { get; }
        IObservableList<ICredentialObject> VisibleDescendants { get; }
        IObservableList<ICredentialObject> Ancestors { get; }
        IObservableList<ICredentialObject> VisibleAncestors { get; }
        /// <summary>
        /// Ancestors has no setter; RecalculateAncestors and RecalculateBlockingAncestors are the
        /// only members declared here for refreshing ancestor data.
        /// </summary>
        void RecalculateAncestors();
        void RecalculateBlockingAncestors();
        bool UserCanSeeCredObject(IUser user);
        ICredentialGroup GetParent();
        IObservableList<ITag> Tags { get; }
        /// <summary>
        /// SetAuditName is a method separate from the Name setter.
        /// </summary>
        void SetAuditName(string value);
    }
}
