/*
 * Comment trigger record that carries the same permission flags as a credential-object action,
 * plus the require-comment links attached to it. It inherits ICredObjAction and also the
 * Pleasant.Processing record base, and re-declares each inherited member with an identical
 * signature. A class implementing these as public members satisfies the base and derived
 * declarations with one member each, while explicit implementations would have to cover both.
 */
using System;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    public interface ICommentTrigger : ICredObjAction, Pleasant.Processing.IModellerRecordBase
    {
        /// <summary>
        /// Each unprefixed flag pairs by name with a Grant flag below, for example AddEntries with
        /// GrantAddEntries.
        /// </summary>
        bool AddEntries { get; set; }

        bool AddFolders { get; set; }

        bool DeleteEntries { get; set; }

        bool DeleteFolders { get; set; }

        /// <summary>
        /// Of the Grant flags, only GrantPermissions has no unprefixed partner.
        /// </summary>
        bool GrantAddEntries { get; set; }

        bool GrantAddFolders { get; set; }

        bool GrantDeleteEntries { get; set; }

        bool GrantDeleteFolders { get; set; }

        bool GrantModifyCommentSettings { get; set; }

        bool GrantModifyEntries { get; set; }

        bool GrantModifyFolderNames { get; set; }

        bool GrantModifyNotificationSettings { get; set; }

        bool GrantModifyPasswordAutoChangeSettings { get; set; }

        bool GrantModifyProxySettings { get; set; }

        bool GrantMoveEntries { get; set; }

        bool GrantMoveFolders { get; set; }

        bool GrantPermissions { get; set; }

        bool GrantSetBlockInheritance { get; set; }

        bool GrantUseViaProxy { get; set; }

        bool GrantViewEntryContents { get; set; }

        bool GrantViewEntryHistory { get; set; }

        bool GrantViewEntryNames { get; set; }

        bool GrantViewEntryPassword { get; set; }

        bool GrantViewFolders { get; set; }

        bool GrantViewOffline { get; set; }

        bool GrantViewRecordedSessions { get; set; }

        bool GrantViewSecurity { get; set; }

        bool ModifyCommentSettings { get; set; }

        bool ModifyEntries { get; set; }

        bool ModifyFolderNames { get; set; }

        bool ModifyNotificationSettings { get; set; }

        bool ModifyPasswordAutoChangeSettings { get; set; }

        bool ModifyProxySettings { get; set; }

        bool MoveEntries { get; set; }

        bool MoveFolders { get; set; }
        string Name { get; set; }

        bool SetBlockInheritance { get; set; }

        bool UseViaProxy { get; set; }

        bool ViewEntryContents { get; set; }

        bool ViewEntryHistory { get; set; }

        bool ViewEntryNames { get; set; }

        bool ViewEntryPassword { get; set; }

        bool ViewFolders { get; set; }

        bool ViewOffline { get; set; }

        bool ViewRecordedSessions { get; set; }

        bool ViewSecurity { get; set; }

        /// <summary>
        /// Record identity and version fields, matching those declared on ICredObjAction.
        /// </summary>
        Guid Id { get; set; }

        DateTimeOffset? RecordCreatedAt { get; set; }

        DateTimeOffset? RecordModifiedAt { get; set; }

        int RecordVersion { get; set; }

        /// <summary>
        /// Fully qualified because this file does not import the SelviTia.Support.Wpf namespace.
        /// </summary>
        SelviTia.Support.Wpf.IObservableList<IRequireComment> RequireComments { get; }
    }
}
