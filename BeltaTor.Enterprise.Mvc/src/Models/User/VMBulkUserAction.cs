/*
 * Form model for choosing a bulk action on several users. It lists the selected users, each mapped
 * from IUser by id, display name and user name. It also carries the chosen action with its role,
 * policy or sync options.
 */
using System.Collections.Generic;
using BeltaTor.Mvc.Localization;
using System.ComponentModel.DataAnnotations;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Enterprise.Mvc.Models.User
{
    public class VMBulkUserAction
    {
        public IList<VMBulkUserAction_User> Users { get; set; }

        /// <summary>
        /// Nullable with Required, so a post with no chosen action fails validation.
        /// </summary>
        [Required]
        public BulkActionType? BulkAction { get; set; }

        public IList<System.Guid> RolesToAdd { get; set; }
        public IList<System.Guid> RolesToRemove { get; set; }
        public System.Guid? PolicyId { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="UpdateFields")]
        public bool SyncFields { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="UpdateGroups")]
        public bool SyncGroups { get; set; }
    }

    public class VMBulkUserAction_User : VMBase<VMBulkUserAction_User, BeltaTor.Model.IUser>
    {
        public VMBulkUserAction_User()
            : base(true)
        {

        }

        /// <summary>
        /// Id, DisplayName and UserName are the values copied from IUser.
        /// </summary>
        private ModelMap IdMap = ModelMap(m => m.Id);
        private ModelMap DisplayNameMap = ModelMap(m => m.DisplayName);
        private ModelMap UserNameMap = ModelMap(m => m.UserName);

        public string DisplayName { get; set; }
        public string UserName { get; set; }

        public bool Selected { get; set; }

        protected override void DoSpecialLoadFromModel(BeltaTor.Model.IUser model,
            bool displayFieldsOnly)
        {
            // A full load marks every listed user as selected, while a display-only load leaves
            // Selected false.
            if (!displayFieldsOnly)
            {
                Selected = true;
            }
        }
    }
}
