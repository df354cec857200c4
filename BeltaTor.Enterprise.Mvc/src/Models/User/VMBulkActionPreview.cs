/*
 * Holds the data for previewing a bulk user action, plus one preview view model per user and per
 * kind of action. Each preview copies the user's name and id in the base constructor. Its subclass
 * then sets Action, the display line for that user, from the preview's status and sometimes from
 * the requested action type. The roles preview also builds permission lines, using
 * VMBulkPreview_Permission to format each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Enterprise.Model;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Enterprise.Mvc.Models.User
{
    public class VMBulkActionPreview 
    {
        public IList<Guid> UserIds { get; set; }
        public IList<VMBulkUserPreviewBase> UserPreviews { get; set; }
        public BulkActionType Action { get; set; }
        public IList<Guid> RolesToAdd { get; set; }
        public IList<Guid> RolesToRemove { get; set; }
        /// <summary>
        /// Used only by the set-policy action. It may be null for other actions.
        /// </summary>
        public Guid? PolicyId { get; set; }
        public bool SyncFields { get; set; }
        public bool SyncGroups { get; set; }
    }

    public class VMBulkUserPreviewBase
    {
        public VMBulkUserPreviewBase(Model.BulkPreviewBase preview)
        {
            UserName = preview.Name;
            UserId = preview.Id;
        }

        public Guid UserId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Stays null whenever no case in a subclass matches.
        /// </summary>
        public string Action { get; set; }
    }

    public class VMBulkUserPreview_ModifyUsers : VMBulkUserPreviewBase
    {
        public VMBulkUserPreview_ModifyUsers(BulkUserPreviewModify preview, BulkActionType bulkActionType)
            : base(preview)
        {
            // The outer switch picks the action, and the inner switch picks the text from that
            // action's own status field. NoChange and any unlisted status share the no-change
            // text. Action types other than these three leave Action null.
            switch (bulkActionType)
            {
                case BulkActionType.ExpireUserPassword:
                    switch (preview.PasswordExpiryStatus)
                    {
                        case BulkPropertyEnum.Ok:
                            Action = BeltaTor_Mvc_Resources.ExpireUserPassword;
                            break;
                        case BulkPropertyEnum.Warning:
                            Action = preview.WarningMessage;
                            break;
                        case BulkPropertyEnum.NoChange:
                        default:
                            Action = BeltaTor_Mvc_Resources.BulkPreviewExpirePasswordNoChange;
                            break;
                    }
                    break;
                case BulkActionType.EnableUser:
                    // Enable and disable both read UserStatus, but they show different texts for
                    // the same status.
                    switch (preview.UserStatus)
                    {
                        case BulkPropertyEnum.Ok:
                            Action = BeltaTor_Mvc_Resources.EnableUser;
                            break;
                        case BulkPropertyEnum.Warning:
                            Action = preview.WarningMessage;
                            break;
                        case BulkPropertyEnum.NoChange:
                        default:
                            Action = BeltaTor_Mvc_Resources.BulkPreviewEnableUserNoChange;
                            break;
                    }
                    break;
                case BulkActionType.DisableUser:
                    switch (preview.UserStatus)
                    {
                        case BulkPropertyEnum.Ok:
                            Action = BeltaTor_Mvc_Resources.DisableUser;
                            break;
                        case BulkPropertyEnum.Warning:
                            Action = preview.WarningMessage;
                            break;
                        case BulkPropertyEnum.NoChange:
                        default:
                            Action = BeltaTor_Mvc_Resources.BulkPreviewDisableUserNoChange;
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public class VMBulkUserPreview_Sync : VMBulkUserPreviewBase
    {
        public VMBulkUserPreview_Sync(BulkUserPreviewSync preview)
            : base(preview)
        {
            // Any status other than Ok, NoChange and Warning leaves Action null.
            switch (preview.Status)
            {
                case BulkPropertyEnum.Ok:
                    Action = BeltaTor_Mvc_Resources.BulkPreviewSyncUser;
                    break;
                case BulkPropertyEnum.NoChange:
                    Action = BeltaTor_Mvc_Resources.BulkPreviewSyncUserNoChange;
                    break;
                case BulkPropertyEnum.Warning:
                    Action = preview.WarningMessage;
                    break;
                default: break;
            }
        }
    }

    public class VMBulkUserPreview_Delete : VMBulkUserPreviewBase
    {
        public VMBulkUserPreview_Delete(BulkUserPreviewDelete preview)
            : base(preview)
        {
            // No NoChange case exists here, so NoChange and unlisted statuses leave Action null.
            switch (preview.Status)
            {
                case BulkPropertyEnum.Ok:
                    Action = BeltaTor_Mvc_Resources.BulkPreviewDeleteUser;
                    break;
                case BulkPropertyEnum.Warning:
                    Action = preview.WarningMessage;
                    break;
                default: break;
            }
        }
    }

    public class VMBulkUserPreview_Roles : VMBulkUserPreviewBase
    {
        public VMBulkUserPreview_Roles(BulkUserPreviewRoles preview, BulkActionType bulkActionType) : base(preview)
        {
            // Lists only the roles marked Added, sorted by name and joined with ", ". For example,
            // Sales and Admin both added gives "Admin, Sales". Any other action type leaves Action
            // and PermissionString null at this point.
            if (bulkActionType == BulkActionType.AddRoles)
            {
                Action = string.Format(BeltaTor_Mvc_Resources.AddRolesList,
                    string.Join(", ", (from r in preview.Roles
                        where r.Change == PreviewChangeType.Added
                        orderby r.Name
                        select r.Name)));
                PermissionString = BeltaTor_Mvc_Resources.ChangePreviewAddingPermissions;
            }
            else if (bulkActionType == BulkActionType.RemoveRoles)
            {
                Action = string.Format(BeltaTor_Mvc_Resources.RemoveRolesList,
                    string.Join(", ", (from r in preview.Roles
                        where r.Change == PreviewChangeType.Removed
                        orderby r.Name
                        select r.Name)));
                PermissionString = BeltaTor_Mvc_Resources.ChangePreviewRemovingPermissions;
            }

            // The scope is disposed when the block ends. ToList forces the permission view models
            // to be built inside it.
            using (new MelveTec.DataScope())
            {
                // Every action type except AddRoles filters for Removed permissions.
                var desiredChangeType = bulkActionType == BulkActionType.AddRoles
                    ? PreviewChangeType.Added
                    : PreviewChangeType.Removed;
                var changes = preview.Permissions.Where(p => p.Change == desiredChangeType);

                // With no matching permissions, the heading becomes the no-permissions text and
                // the list is empty, never null.
                if (changes.Any())
                    PermissionChanges = changes.Select(
                        (p => new VMBulkPreview_Permission(p))).ToList();
                else
                {
                    PermissionString = BeltaTor_Mvc_Resources.ChangePreviewNoPermissions;
                    PermissionChanges = new List<VMBulkPreview_Permission>();
                }
            }
        }

        public string PermissionString { get; set; }
        public IList<VMBulkPreview_Permission> PermissionChanges { get; set; }
    }

    public class VMBulkUserPreview_SetPolicies : VMBulkUserPreviewBase
    {
        public VMBulkUserPreview_SetPolicies(BulkUserPreviewPolicy preview)
            : base(preview)
        {
            // Ok and NoChange insert the policy name into their texts, and Warning shows the
            // model's message. Other statuses leave Action null.
            switch (preview.Status)
            {
                case BulkPropertyEnum.Ok:
                    Action = string.Format(
                        BeltaTor_Mvc_Resources.BulkPreviewSetPolicy,
                        preview.PolicyName);
                    break;
                case BulkPropertyEnum.NoChange:
                    Action = string.Format(
                        BeltaTor_Mvc_Resources.BulkPreviewSetPolicyNoChange,
                        preview.PolicyName);
                    break;
                case BulkPropertyEnum.Warning:
                    Action = preview.WarningMessage;
                    break;
                default: break;
            }
        }
    }
}
