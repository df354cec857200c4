using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Enterprise.Mvc.Models.Role
{
    /// <summary>
    /// This class is used to express a set of filters to be run on the role list.
    /// These differ from the search parameters in that prefilters cannot be removed
    /// and are used to provide cross-navigation from one record to the other.  Also
    /// the filters against the equivalent search terms differ as these are exact match filters where
    /// as search terms are looser and allow for wildcards etc.
    /// </summary>
    public class VMRoleListPrefilter
    {
        /// <summary>
        /// Exact-match filter on the role name. Unlike the search terms, it allows no wildcards.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Name")]
        public string NameSearch { get; set; }

        /// <summary>
        /// Role ids matched as sub-roles. IncludeInheritedSubRoles decides whether sub-roles
        /// reached through inheritance also match.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "SubRoles")]
        public IEnumerable<Guid> SubRolesSearch { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "IncludeInheritedSubRoles")]
        public bool IncludeInheritedSubRoles { get; set; }

        /// <summary>
        /// Permissions are matched by name, while sub-roles and users are matched by Guid.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Permissions")]
        public IEnumerable<string> RolePermissionsSearch { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "IncludeInheritedPermissions")]
        public bool IncludeInheritedPermissions { get; set; }

        /// <summary>
        /// User ids matched against role members. IncludeInheritedUsers widens this to users who
        /// hold the role through inheritance.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Users")]
        public IEnumerable<Guid> UsersSearch { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "IncludeInheritedUsers")]
        public bool IncludeInheritedUsers { get; set; }

        /// <summary>
        /// Nullable, so leaving it null applies no directory status filter.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryStatus")]
        public SortableDirectoryStatus? DirectorySearch { get; set; }

    }
}
