/*
 * Read-only grid row for one role. Field initializers declare maps from IRole to the row's name,
 * directory flag, stored-credential flag, policy name and disconnected state.
 * DoSpecialLoadFromModel fills the two collections that have no map, child roles and permissions,
 * each ordered by name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Role
{
    [ReadOnly(true)]
    public class VMRole_GridEntry : VMBase<VMRole_GridEntry, IRole>
    {
        private ModelMap IdMap =
            ModelMap(m => m.Id);

        private ModelMap NameMap =
            ModelMap(m => m.Name);

        private ModelMap HasDirectoryMap =
            ModelMap(m => m.Directory != null);

        /// <summary>
        /// True only when a directory exists and either its Username is non-empty or it allows
        /// default credentials. A directory with an empty username and no default credentials gives
        /// false.
        /// </summary>
        private ModelMap HasStoredCredentialsMap =
            ModelMap(m => m.Directory != null && (!string.IsNullOrEmpty(m.Directory.Username) || m.Directory.AllowDefaultCredentials));

        /// <summary>
        /// A role without a policy shows a null policy name instead of dereferencing null.
        /// </summary>
        private ModelMap PolicyMap =
            ModelMap(m => m.Policy != null ? m.Policy.Name : null);

        private ModelMap DisconnectedMap =
            ModelMap(m => m.IsDisconnected());

        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.Name))]
        public string Name { get; set; }

        public bool HasDirectory { get; set; }

        public bool HasStoredCredentials { get; set; }

        public IEnumerable<VMRole_PermissionInfo> Permissions { get; set; }

        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.Policy))]
        public string Policy { get; set; }

        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.SubRoles))]
        public IEnumerable<VMRole_Info> ChildRoles { get; set; }

        public bool Disconnected { get; set; }

        /// <summary>
        /// Loads both collections regardless of displayFieldsOnly. FromRole returns permissions
        /// already sorted by category, and OrderBy is stable, so entries with equal names keep that
        /// category order.
        /// </summary>
        protected override void DoSpecialLoadFromModel(BeltaTor.Model.IRole model, bool displayFieldsOnly)
        {
            ChildRoles = VMRole_Info.FromParent(model).OrderBy(x => x.Name);
            Permissions = VMRole_PermissionInfo.FromRole(model).OrderBy(x => x.Name);
        }
    }
}
