/*
 * View model for one credential group's list page. It carries the group's id, name and entry
 * count, the custom field names to show, the user's permission flags, and flags for each dialog or
 * action saying whether a comment must be asked for.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.WebClient.Models
{
    public class VMCredentialList : IVMWithCustomFields
    {
        public Guid CredentialGroupId { get; set; }

        public int NumberOfCredentials { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "CredGroupName")]
        public string CredentialGroupName { get; set; }

        /// <summary>
        /// This property fulfils IVMWithCustomFields.
        /// </summary>
        public string[] CustomFields { get; set; }

        public bool HasAddEntriesAccess { get; set; }
        public bool HasAddFoldersAccess { get; set; }
        public bool HasEditPermissions { get; set; }
        public bool HasMovePermissions { get; set; }
        public bool HasDeletePermissions { get; set; }
        public bool HasDuplicatePermissions { get; set; }
        public bool HasProxyPermissions { get; set; }
        public bool HasSecurityPermissions { get; set; }
        public bool HasNotificationPermissions { get; set; }
        public bool HasPasswordAutoChangePermissions { get; set; }
        public bool HasRequireCommentPermissions { get; set; }

        /// <summary>
        /// True when the user holds any permission behind the group's dropdown menu.
        /// HasAddEntriesAccess is not part of the test, so a user who may only add entries gets
        /// false.
        /// </summary>
        public bool HasAnyDropdownPermission
        {
            get
            {
                return HasAddFoldersAccess
                    || HasEditPermissions 
                    || HasMovePermissions
                    || HasDeletePermissions 
                    || HasDuplicatePermissions 
                    || HasProxyPermissions 
                    || HasSecurityPermissions 
                    || HasNotificationPermissions 
                    || HasPasswordAutoChangePermissions 
                    || HasRequireCommentPermissions;
            }
        }

        public bool AskForCommentOnSecurityDialog { get; set; }
        public bool AskForCommentOnNotificationsDialog { get; set; }
        public bool AskForCommentOnPasswordAutoChangeDialog { get; set; }
        public bool AskForCommentOnProxyDialog { get; set; }
        public bool AskForCommentOnReqCommDialog { get; set; }
        public bool AskForCommentOnModifyEntries { get; set; }
        public bool AskForCommentOnMoveEntries { get; set; }

        public bool AskForCommentOnMoveFolders { get; set; }
        public bool AskForCommentOnModifyFolders { get; set; }

        /// <summary>
        /// Parameterless so model binding and views can create it; every flag starts false.
        /// </summary>
        public VMCredentialList()
        {
        }
    }
}
