/*
 * One row of a credential object's access list. It holds the user or role name, access level,
 * where the access was set, an optional expiry, and the ids of the access row and permission set.
 * Flags show whether the row can be deleted and whether it is inherited.
 */
using System;
using System.ComponentModel.DataAnnotations;

using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models.Security
{
    public class VMSecurity
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "UserRole")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessLevel")]
        public string AccessLevel { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessSetOn")]
        public string InheritedFrom { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessExpires")]
        public DateTimeOffset? AccessExpiry { get; set; }

        public Guid AccessRowId { get; set; }
        public Guid PermissionSetId { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Access")]
        public string PermissionSetName { get; set; }
        public bool CanDelete { get; set; }
        public bool IsInherited { get; set; }
    }
}
