/*
 * Named set of boolean permission flags for entries and folders, in which each unprefixed flag is
 * paired with a Grant-prefixed flag of the same name, plus record identity fields. Or takes
 * another action as rhs and returns an ICredObjAction.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface ICredObjAction : IModellerRecordBase, IAuditNamed
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        /// <summary>
        /// Members are listed alphabetically, so each flag and its Grant partner sit apart;
        /// AddEntries pairs with GrantAddEntries further down.
        /// </summary>
        bool AddEntries { get; set; }
        bool AddFolders { get; set; }
        bool DeleteEntries { get; set; }
        bool DeleteFolders { get; set; }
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
        /// <summary>
        /// GrantPermissions has no unprefixed partner, so 22 pairs plus this one make 45 flags in
        /// all.
        /// </summary>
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
        /// <summary>
        /// Name is a string, not a flag; it falls here only because of the alphabetical order.
        /// </summary>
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
        /// Returns an ICredObjAction built from this action and rhs; the signature does not show
        /// whether either operand is changed.
        /// </summary>
        ICredObjAction Or(ICredObjAction rhs);
    }
}
