/*
 * Turns a sub-role add or remove preview into display text, naming the affected sub-roles in
 * Action and listing the permissions that the change brings in or takes away. The Action text
 * comes from the action type and the preview status. The permission list is then filtered by Add
 * or Remove only, so unlike the permission preview, a warning does not switch it to inherited
 * entries. An empty permission list replaces the heading with the no-permissions text.
 */
namespace BeltaTor.Enterprise.Mvc.Models.Role
{
    using System.Collections.Generic;
    using System.Linq;
    using MelveTec;
    using BeltaTor.Enterprise.Model;
    using BeltaTor.Mvc.Localization;

    public class VMBulkRolePreview_SubRoles : VMBulkRolePreviewBase
    {
        /**
        The update text to display in preview gridview for the update.
        */
        public string PermissionString { get; set; }
        /**
        The list of effected permissions to show a preview for
        */
        public IList<VMBulkPreview_Permission> PermissionChanges { get; set; } 

        /**
        This constructor makes the preview for the update action.
        */
        public VMBulkRolePreview_SubRoles(BulkRolePreviewSubRoles preview, BulkRoleActionType bulkActionType)
            : base(preview)
        {
            if (bulkActionType == BulkRoleActionType.AddSubRole)
            {
                switch (preview.Status)
                {
                    case BulkPropertyEnum.Execute:
                        // Sub-role names are sorted before they are joined, so Add entries named
                        // Beta and Alpha appear as "Alpha, Beta" inside the AddSubRolesList
                        // format.
                        var subRoles = preview.Roles.Where(r => r.Change == PreviewChangeType.Add).OrderBy(r => r.Name).Select(r => r.Name);
                        Action = string.Format(BeltaTor_Mvc_Resources.AddSubRolesList, string.Join(", ", subRoles));
                        break;
                    case BulkPropertyEnum.Warning:
                        Action = preview.WarningMessage;
                        break;
                    default:
                        Action = BeltaTor_Mvc_Resources.BulkPreviewAddSubRoleNoChange;
                        break;
                }

                PermissionString = BeltaTor_Mvc_Resources.ChangePreviewAddingPermissions;
            }
            else if (bulkActionType == BulkRoleActionType.RemoveSubRole)
            {
                switch (preview.Status)
                {
                    case BulkPropertyEnum.Execute:
                        var subRoles = preview.Roles.Where(r => r.Change == PreviewChangeType.Remove).OrderBy(r => r.Name).Select(r => r.Name);
                        Action = string.Format(BeltaTor_Mvc_Resources.RemoveSubRolesList, string.Join(", ", subRoles));
                        break;
                    case BulkPropertyEnum.Warning:
                        // On a warning during removal, the warning message is followed by the
                        // sub-roles marked InheritedNoChange, sorted by name, so the user sees
                        // which entries stay unchanged.
                        var affectedSubs = preview.Roles.Where(r => r.Change == PreviewChangeType.InheritedNoChange).OrderBy(r => r.Name).Select(r => r.Name);
                        Action = preview.WarningMessage + " " + string.Format(BeltaTor_Mvc_Resources.AffectedSubRolesList, string.Join(",", affectedSubs));
                        break;
                    default:
                        Action = BeltaTor_Mvc_Resources.BulkPreviewRemoveSubRoleNoChange;
                        break;
                }

                PermissionString = BeltaTor_Mvc_Resources.ChangePreviewRemovingPermissions;
            }


            using (new DataScope())
            {
                // Any action type other than AddSubRole filters for Remove entries. The list is
                // built whatever the status is, so a warning or no-change preview still shows the
                // matching permissions.
                var desiredChangeType = bulkActionType == BulkRoleActionType.AddSubRole ? PreviewChangeType.Add : PreviewChangeType.Remove;
                var permissionList = preview.Permissions.Where(p => p.Change == desiredChangeType).ToList();
                if (permissionList.Any())
                {
                    PermissionChanges =
                        permissionList.Select(p => new VMBulkPreview_Permission(p)).ToList();
                }
                else
                {
                    // An empty result overrides the adding or removing heading set above and
                    // leaves an empty list, not null.
                    PermissionString = BeltaTor_Mvc_Resources.ChangePreviewNoPermissions;
                    PermissionChanges = new List<VMBulkPreview_Permission>();
                }
            }
        }
    }
}
