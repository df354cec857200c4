/*
 * Builds the Action text for a bulk add or remove of users on a role; unlike the permission and
 * sub-role previews, it sets no heading and no permission list. Each branch picks its text by
 * preview status and names the users sorted by name.
 */
namespace BeltaTor.Enterprise.Mvc.Models.Role
{
    using System.Linq;
    using BeltaTor.Enterprise.Model;
    using BeltaTor.Mvc.Localization;

    public class VMBulkRolePreview_Users : VMBulkRolePreviewBase
    {
        /**
        This constructor makes the preview for the add and remove action.
        */
        public VMBulkRolePreview_Users(BulkRolePreviewUsers preview, BulkRoleActionType bulkActionType)
            : base(preview)
        {
            if (bulkActionType == BulkRoleActionType.AddUser)
            {
                switch (preview.Status)
                {
                    case BulkPropertyEnum.Warning:
                        // A warning appends the users marked InheritedNoChange after the warning
                        // message, separated by a space. For example, a warning with users Bob and
                        // Ann gives the message followed by the AffectedUsersList text holding
                        // "Ann, Bob".
                        var affectedUsers = preview.Users.Where(r => r.Change == PreviewChangeType.InheritedNoChange).OrderBy(r => r.Name).Select(r => r.Name);
                        Action = preview.WarningMessage + " " + string.Format(BeltaTor_Mvc_Resources.AffectedUsersList, string.Join(", ", affectedUsers));
                        break;
                    case BulkPropertyEnum.Execute:
                        var users = preview.Users.Where(r => r.Change == PreviewChangeType.Add).OrderBy(r => r.Name).Select(r => r.Name);
                        Action = string.Format(BeltaTor_Mvc_Resources.AddUsersList, string.Join(", ", users));
                        break;
                    // Any status other than Warning or Execute falls through to the no-change
                    // text.
                    default:
                        Action = BeltaTor_Mvc_Resources.BulkPreviewAddUserNoChange;
                        break;
                }
            }
            else if (bulkActionType == BulkRoleActionType.RemoveUser)
            {
                switch (preview.Status)
                {
                    case BulkPropertyEnum.Warning:
                        var affectedUsers = preview.Users.Where(r => r.Change == PreviewChangeType.InheritedNoChange).OrderBy(r => r.Name).Select(r => r.Name);
                        Action = preview.WarningMessage + " " + string.Format(BeltaTor_Mvc_Resources.AffectedUsersList, string.Join(", ", affectedUsers));
                        break;
                    case BulkPropertyEnum.Execute:
                        var users = preview.Users.Where(r => r.Change == PreviewChangeType.Remove).OrderBy(r => r.Name).Select(r => r.Name);
                        Action = string.Format(BeltaTor_Mvc_Resources.RemoveUsersList, string.Join(", ", users));
                        break;
                    default:
                        Action = BeltaTor_Mvc_Resources.BulkPreviewRemoveUserNoChange;
                        break;
                }
            }
        }
    }
}
