/*
 * Search fields for narrowing the user list before it is shown, with labels taken from the
 * localized resources. These cover name, email, roles, permissions, user status and directory
 * status.
 */
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.User;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Enterprise.Mvc.Models.User
{
    public class VMUserListPrefilter
    {
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="Name")]
        public string UserNameSearch { get; set; }


        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="Email")]
        public string EmailSearch { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="Roles")]
        public IEnumerable<Guid> RolesSearch { get; set; }

        /// <summary>
        /// Decides whether the role search also counts inherited roles alongside directly assigned
        /// ones.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="IncludeInheritedRoles")]
        public bool IncludeInheritedRoles { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="Permissions")]
        public IEnumerable<string> PermissionsSearch { get; set; }

        /// <summary>
        /// The status and directory filters are nullable, so a value can be left unset.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="Status")]
        public SortableUserStatus? StatusSearch { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="DirectoryStatus")]
        public SortableDirectoryStatus? UserDirectorySearch { get; set; }
    }
}
