/*
 * Holds the data for previewing a bulk role action, plus the per-role and per-item view models it
 * shows. Each role preview copies the role's name and id from the model preview. A subclass then
 * fills Action with display text chosen by the preview's status. VMBulkRoleAction_Role maps a
 * role's id and name for the selection list.
 */
using System.Collections.Generic;
using BeltaTor.Mvc.Localization;
using System.ComponentModel.DataAnnotations;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Enterprise.Mvc.Models.Role
{
    public class VMBulkRoleActionPreview
    {
        public IList<System.Guid> RoleIds { get; set; }
        public IList<VMBulkRolePreviewBase> RolePreviews { get; set; }
        public BulkRoleActionType Action { get; set; }
        public IList<System.Guid> RolesToAdd { get; set; }
        public IList<System.Guid> RolesToRemove { get; set; }
        public IList<System.Guid> UsersToAdd { get; set; }
        public IList<System.Guid> UsersToRemove { get; set; }
        public IList<string> PermissionsToAdd { get; set; }
        public IList<string> PermissionsToRemove { get; set; }
    }

    public class VMBulkRoleAction_Role : VMBase<VMBulkRoleAction_Role, BeltaTor.Model.IRole>
    {
        public VMBulkRoleAction_Role()
            : base(true)
        {
        }

        /// <summary>
        /// Field initializers register Id and Name as the values copied from IRole.
        /// </summary>
        private ModelMap IdMap = ModelMap(m => m.Id);
        private ModelMap NameMap = ModelMap(m => m.Name);

        public string Name { get; set; }

        public bool Selected { get; set; }

        protected override void DoSpecialLoadFromModel(BeltaTor.Model.IRole model,
           bool displayFieldsOnly)
        {
            // Selected becomes true only on a full load. A display-only load leaves it false.
            if (!displayFieldsOnly)
            {
                Selected = true;
            }
        }
    }

    public class VMBulkRolePreviewBase
    {
        public VMBulkRolePreviewBase(Model.BulkPreviewBase preview)
        {
            RoleName = preview.Name;
            RoleId = preview.Id;
        }

        public System.Guid RoleId { get; set; }
        public string RoleName { get; set; }
        /// <summary>
        /// Set only by subclasses. It stays null when a status has no matching case.
        /// </summary>
        public string Action { get; set; }
    }

    public class VMBulkDropDownItem
    {
        public System.Guid Id { get; set; }
        public string DisplayName { get; set; }
        public string UserName { get; set; }
    }

    public class VMBulkRolePreview_Sync : VMBulkRolePreviewBase
    {
        public VMBulkRolePreview_Sync(Model.BulkRolePreviewSync preview)
            : base(preview)
        {
            // Ok and NoChange map to fixed resource texts, and Warning shows the model's own
            // message. Any other status leaves Action null.
            switch (preview.Status)
            {
                case Model.BulkPropertyEnum.Ok:
                    Action = BeltaTor_Mvc_Resources.BulkPreviewSyncRole;
                    break;
                case Model.BulkPropertyEnum.NoChange:
                    Action = BeltaTor_Mvc_Resources.BulkPreviewSyncRoleNoChange;
                    break;
                case Model.BulkPropertyEnum.Warning:
                    Action = preview.WarningMessage;
                    break;
                default: break;
            }

        }
    }
}
