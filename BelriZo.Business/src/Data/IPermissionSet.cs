using System;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a PermissionSet.
    /// </summary>
    public interface IPermissionSet
    : ICredObjAction, IModellerRecordBase, IAuditNamed
    {
        #region Required permissions
        /// <summary>
        /// Gets or sets whether the CreateEntry permission is set.
        /// </summary>
        new bool AddEntries { get; set; }
        /// <summary>
        /// Gets or sets whether the CreateFolder permission is set.
        /// </summary>
        new bool AddFolders { get; set; }
        /// <summary>
        /// Gets or sets whether the RemoveEntry permission is set.
        /// </summary>
        new bool DeleteEntries { get; set; }
        /// <summary>
        /// Gets or sets whether the RemoveFolder permission is set.
        /// </summary>
        new bool DeleteFolders { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantCreateEntry permission is set.
        /// </summary>
        new bool GrantAddEntries { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantCreateFolder permission is set.
        /// </summary>
        new bool GrantAddFolders { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantRemoveEntry permission is set.
        /// </summary>
        new bool GrantDeleteEntries { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantRemoveFolder permission is set.
        /// </summary>
        new bool GrantDeleteFolders { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantEditEntryComment permission is set.
        /// </summary>
        new bool GrantModifyCommentSettings { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantEditEntry permission is set.
        /// </summary>
        new bool GrantModifyEntries { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantEditFolder permission is set.
        /// </summary>
        new bool GrantModifyFolderNames { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantEditNotifications permission is set.
        /// </summary>
        new bool GrantModifyNotificationSettings { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantEditPasswordChanger permission is set.
        /// </summary>
        new bool GrantModifyPasswordAutoChangeSettings { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantEditProxySettings permission is set.
        /// </summary>
        new bool GrantModifyProxySettings { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantMoveEntry permission is set.
        /// </summary>
        new bool GrantMoveEntries { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantMoveFolder permission is set.
        /// </summary>
        new bool GrantMoveFolders { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantPermissions permission is set.
        /// </summary>
        new bool GrantPermissions { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantBlockInheritance permission is set.
        /// </summary>
        new bool GrantSetBlockInheritance { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantUseViaProxy permission is set.
        /// </summary>
        new bool GrantUseViaProxy { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantViewContentsOfEntry permission is set.
        /// </summary>
        new bool GrantViewEntryContents { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantViewEntryHistory permission is set.
        /// </summary>
        new bool GrantViewEntryHistory { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantViewEntryName permission is set.
        /// </summary>
        new bool GrantViewEntryNames { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantViewPassword permission is set.
        /// </summary>
        new bool GrantViewEntryPassword { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantViewFolder permission is set.
        /// </summary>
        new bool GrantViewFolders { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantViewOfflineChanges permission is set.
        /// </summary>
        new bool GrantViewOffline { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantViewSessionsRecord permission is set.
        /// </summary>
        new bool GrantViewRecordedSessions { get; set; }
        /// <summary>
        /// Gets or sets whether the GrantViewSecurity permission is set.
        /// </summary>
        new bool GrantViewSecurity { get; set; }
        /// <summary>
        /// Gets or sets whether the EditEntryComment permission is set.
        /// </summary>
        new bool ModifyCommentSettings { get; set; }
        /// <summary>
        /// Gets or sets whether the EditEntry permission is set.
        /// </summary>
        new bool ModifyEntries { get; set; }
        /// <summary>
        /// Gets or sets whether the EditFolder permission is set.
        /// </summary>
        new bool ModifyFolderNames { get; set; }
        /// <summary>
        /// Gets or sets whether the EditNotifications permission is set.
        /// </summary>
        new bool ModifyNotificationSettings { get; set; }
        /// <summary>
        /// Gets or sets whether the EditPasswordChanger permission is set.
        /// </summary>
        new bool ModifyPasswordAutoChangeSettings { get; set; }
        /// <summary>
        /// Gets or sets whether the EditProxySettings permission is set.
        /// </summary>
        new bool ModifyProxySettings { get; set; }
        /// <summary>
        /// Gets or sets whether the MoveEntry permission is set.
        /// </summary>
        new bool MoveEntries { get; set; }
        /// <summary>
        /// Gets or sets whether the MoveFolder permission is set.
        /// </summary>
        new bool MoveFolders { get; set; }
        /// <summary>
        /// Gets or sets whether the BlockInheritance permission is set.
        /// </summary>
        new bool SetBlockInheritance { get; set; }
        /// <summary>
        /// Gets or sets whether the UseViaProxy permission is set.
        /// </summary>
        new bool UseViaProxy { get; set; }
        /// <summary>
        /// Gets or sets whether the ViewContentsOfEntry permission is set.
        /// </summary>
        new bool ViewEntryContents { get; set; }
        /// <summary>
        /// Gets or sets whether the ViewEntryHistory permission is set.
        /// </summary>
        new bool ViewEntryHistory { get; set; }
        /// <summary>
        /// Gets or sets whether the ViewEntryName permission is set.
        /// </summary>
        new bool ViewEntryNames { get; set; }
        /// <summary>
        /// Gets or sets whether the ViewPassword permission is set.
        /// </summary>
        new bool ViewEntryPassword { get; set; }
        /// <summary>
        /// Gets or sets whether the ViewFolder permission is set.
        /// </summary>
        new bool ViewFolders { get; set; }
        /// <summary>
        /// Gets or sets whether the ViewOfflineChanges permission is set.
        /// </summary>
        new bool ViewOffline { get; set; }
        /// <summary>
        /// Gets or sets whether the ViewSessionsRecord permission is set.
        /// </summary>
        new bool ViewRecordedSessions { get; set; }
        /// <summary>
        /// Gets or sets whether the ViewSecurity permission is set.
        /// </summary>
        new bool ViewSecurity { get; set; }
        #endregion
        /// <summary>
        /// Gets or sets the name of the permission set.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Gets or sets the unique identifier of the PermissionSet.
        /// </summary>
        new Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the creation date of the PermissionSet.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the modified date of the PermissionSet.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of this permission set.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Returns the combined permission set.  Both sets must apply to the same credential object.
        /// </summary>
        IPermissionSet Or(IPermissionSet rhs);
        /// <summary>
        /// Returns true if the target has the same permissions.
        /// </summary>
        bool EquivalentTo(IPermissionSet target);
        /// <summary>
        /// Returns true if the PermissionSet has any permission.
        /// </summary>
        bool HasAnyPermission();
        /// <summary>
        /// Returns true if the PermissionSet has any grant permission.
        /// </summary>
        bool HasAnyGrantPermission();
        /// <summary>
        /// Gets a collection of PermissionSetAccessRows.
        /// </summary>
        IObservableList<IAccessRow> AccessRows { get; }
    }
}
