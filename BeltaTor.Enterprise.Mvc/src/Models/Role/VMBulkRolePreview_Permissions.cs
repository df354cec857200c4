/*
 * Turns a permission add or remove preview into display text for the bulk preview grid. The
 * constructor first picks the Action text from the action type and the preview status, then sets
 * the heading text. It then filters the preview's permissions down to the entries matching the
 * requested change and wraps each one in a VMBulkPreview_Permission. Later steps can overwrite the
 * PermissionString set earlier, so the final heading depends on the order of these steps.
 */
namespace BeltaTor.Enterprise.Mvc.Models.Role
{
    using System.Collections.Generic;
    using System.Linq;
    using MelveTec;
    using BeltaTor.Enterprise.Model;
    using BeltaTor.Mvc.Localization;

    public class VMBulkRolePreview_Permissions : VMBulkRolePreviewBase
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
        public VMBulkRolePreview_Permissions(BulkRolePreviewPermissions preview, BulkRoleActionType bulkActionType)
            : base(preview)
        {
            // Only AddPermission and RemovePermission set Action and PermissionString here; any
            // other action type leaves both unset by this constructor.
            if (bulkActionType == BulkRoleActionType.AddPermission)
            {
                switch (preview.Status)
                {
                    case BulkPropertyEnum.Execute:
                        Action = BeltaTor_Mvc_Resources.AddPermissions;
                        break;
                    case BulkPropertyEnum.Warning:
                        Action = preview.WarningMessage;
                        break;
                    default:
                        Action = BeltaTor_Mvc_Resources.BulkPreviewAddPermissionsNoChange;
                        break;
                }

                PermissionString = BeltaTor_Mvc_Resources.ChangePreviewAddingPermissions;
            }
            else if (bulkActionType == BulkRoleActionType.RemovePermission)
            {
                switch (preview.Status)
                {
                    case BulkPropertyEnum.Execute:
                        Action = BeltaTor_Mvc_Resources.RemovePermissions;
                        break;
                    case BulkPropertyEnum.Warning:
                        Action = preview.WarningMessage;
                        break;
                    default:
                        Action = BeltaTor_Mvc_Resources.BulkPreviewRemovePermissionsNoChange;
                        break;
                }

                PermissionString = BeltaTor_Mvc_Resources.ChangePreviewRemovingPermissions;
            }

            using (new DataScope())
            {
                var desiredChangeType = bulkActionType == BulkRoleActionType.AddPermission
                    ? PreviewChangeType.Add
                    : PreviewChangeType.Remove;
                // On a warning, the list shows entries marked InheritedNoChange instead of Add or
                // Remove entries, and the heading switches to the cannot-remove text.
                if (preview.Status == BulkPropertyEnum.Warning)
                {
                    desiredChangeType = PreviewChangeType.InheritedNoChange;
                    PermissionString = BeltaTor_Mvc_Resources.ChangePreviewCannotRemovePermissions;
                }
                var permissionList = preview.Permissions.Where(p => p.Change == desiredChangeType).ToList();
                // This check runs last, so an empty filtered list replaces any heading chosen
                // above, including the warning heading. PermissionChanges then becomes an empty
                // list rather than null.
                if (permissionList.Any())
                {
                    PermissionChanges =
                        permissionList.Select(p => new VMBulkPreview_Permission(p)).ToList();
                }
                else
                {
                    PermissionString = BeltaTor_Mvc_Resources.ChangePreviewNoPermissions;
                    PermissionChanges = new List<VMBulkPreview_Permission>();
                }
            }
        }
    }
}
