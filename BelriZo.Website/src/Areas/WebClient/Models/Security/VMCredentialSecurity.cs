/*
 * Form model for managing access on a credential object. It holds the chosen user, role and
 * permission as Guids, with their select-list choices. It also holds an optional time limit and a
 * comment. A set of flags covers blocking or reversing permission inheritance, making inherited
 * permissions explicit, group versus single credential, view-only mode and whether a comment is
 * required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models.Security
{
    public class VMCredentialSecurity
    {
        public Guid CredentialObjectId { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "User")]
        public Guid ChosenUser { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Role")]
        public Guid ChosenRole { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "AccessLevel")]
        public Guid ChosenPermission { get; set; }

        /// <summary>
        /// May be null. Its days and hours are separate nullable decimals.
        /// </summary>
        public VMTimeLimit TimeLimit { get; set; }

        public IEnumerable<SelectListItem> RoleChoices { get; set; }
        public IEnumerable<SelectListItem> UserChoices { get; set; }
        public IEnumerable<SelectListItem> PermissionChoices { get; set; }
        public bool HasBlockPermissionInheritancePermission { get; set; }
        public bool BlockPermissionInheritanceAllowed { get; set; }
        public bool PermissionInheritanceBlocked { get; set; }
        public bool CanReverseBlockInheritance { get; set; }
        public bool MakeInheritedPermissionsExplicit { get; set; }
        public bool IsCredGroup { get; set; }
        public bool ViewOnly { get; set; }
        public bool CommentRequired { get; set; }
    }
}
