/*
 * Read-only row model for one credential in a list. The constructor copies identity and text
 * fields from a business Credential, works out the expired flag, and turns the credential's access
 * flags into the Can flags that the view uses for actions. Custom fields become a name-to-value
 * dictionary, and tags become one comma-separated string. Some properties are computed on every
 * read instead of stored: EscapedPath re-encodes Path, and EmailNotifications, RequireComments,
 * PasswordAutoChanger and HasProxy query activation or licence state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using BelriZo.Business;
using BelriZo.Business.Data;
using Credential = BelriZo.Business.Credential;
using BelriZo.Proxy.Startup;

namespace BelriZo.Website.Areas.WebClient.Models
{
    [ReadOnly(true)]
    public class VMCredentialsList_Credential
    {
        public Guid Id { get; set; }
        public Guid GroupId { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string Url { get; set; }
        public string Notes { get; set; }
        public string Tags { get; set; }
        public string Path { get; set; }
        public bool Expired { get; set; }
        public DateTimeOffset? Expires { get; set; }
        public PasswordStrength Strength { get; set; }
        public bool CanEdit { get; set; }
        public bool CanMove { get; set; }
        public bool CanDelete { get; set; }
        public bool CanCopyPassword { get; set; }
        public bool ViewHistory { get; set; }

        public bool CanViewProxy { get; set; }
        public bool CanEditProxy { get; set; }

        public bool CanViewSecurity { get; set; }
        public bool CanModifySecurity { get; set; }
        public bool CanModifyNotification { get; set; }
        public bool CanModifyPasswordAutoChange { get; set; }
        public bool CanModifyCommentSettings { get; set; }

        public bool CanDuplicate { get; set; }
        
        public bool AskForCommentOnViewPassword { get; set; }
        public bool AskForCommentOnSecurityDialog { get; set; }
        public bool AskForCommentOnNotificationsDialog { get; set; }
        public bool AskForCommentOnProxyDialog { get; set; }
        public bool AskForCommentOnReqCommDialog { get; set; }
        public bool AskForCommentOnPasswordAutoChangeDialog { get; set; }
        public bool AskForCommentOnModifyEntries { get; set; }
        public bool AskForCommentOnMoveEntries { get; set; }

        /// <summary>
        /// Encodes Path as UTF-8 and then Base64, so "A/B" gives "QS9C". The constructor turns a
        /// null Path into "", but with the parameterless constructor Path must be set before this
        /// is read.
        /// </summary>
        public string EscapedPath
        {
            get
            {
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(Path));
            }
        }

        /// <summary>
        /// Not stored: each read asks PasswordServerActivation whether the feature is on, and the
        /// same holds for the two properties below.
        /// </summary>
        public bool EmailNotifications
        {
            get
            {
                return PasswordServerActivation
                    .HasFeature(PasswordServerActivation.EmailNotifications);
            }
        }

        public bool RequireComments
        {
            get
            {
                return PasswordServerActivation
                    .HasFeature(PasswordServerActivation.RequireComments);
            }
        }

        public bool PasswordAutoChanger
        {
            get
            {
                return PasswordServerActivation
                    .HasFeature(PasswordServerActivation.PasswordAutoChanger);
            }
        }

        /// <summary>
        /// Each read queries the licence service.
        /// </summary>
        public bool HasProxy
        {
            get { return LicenseService.HasProxy; }
        }

        public bool IsGrouped { get; set; }

        /// <summary>
        /// Custom fields added by the user, they will be displayed in the "details" area
        /// to the right of the screen.
        /// </summary>
        public Dictionary<string, string> CustomFields { get; set; }

        public VMCredentialsList_Credential() { }
        public VMCredentialsList_Credential(Credential blObj, bool isGrouped, bool canDuplicateInParent)
        {
            Id = blObj.Id;
            GroupId = blObj.CredentialGroupId;
            Name = blObj.Name;
            Username = blObj.Username;
            // Url and Notes are normalised to empty strings, but Name and Username are copied as
            // they are and may be null.
            Url = blObj.Url ?? String.Empty;
            Notes = blObj.Notes ?? String.Empty;
            // Expired is fixed here against the current time and does not change if the row
            // outlives Expires. An expiry one minute in the past gives true.
            Expired = IsExpiredCredential(blObj.Expires);
            Expires = blObj.Expires;
            Path = String.IsNullOrEmpty(blObj.Path) ? "" : blObj.Path;
            // Every row gets the same strength, descriptive "none" and numeric 0; no password is
            // examined here.
            Strength = new PasswordStrength
            {
                DescriptiveStrength = "none",
                NumericalStrength = 0
            };

            CanEdit = blObj.HasModifyEntriesAccess;
            CanMove = blObj.HasMoveEntriesAccess;
            CanDelete = blObj.HasDeleteEntriesAccess;
            CanCopyPassword = blObj.HasViewEntryPasswordAccess;
            // Proxy details can be seen with either view-contents access or use-via-proxy access,
            // while editing them follows modify access.
            CanViewProxy = blObj.HasViewEntryContentsAccess || blObj.HasUseViaProxyAccess;
            CanEditProxy = blObj.HasModifyEntriesAccess;
            ViewHistory = blObj.HasViewEntryHistoryAccess;
            CanViewSecurity = blObj.HasViewSecurityAccess;
            // Security can be changed by anyone holding any grant permission or the
            // block-inheritance permission.
            CanModifySecurity = blObj.HasAnyGrantPermission || blObj.HasSetBlockInheritanceAccess;
            CanModifyNotification = blObj.HasModifyNotificationSettingsAccess;
            CanModifyPasswordAutoChange = blObj.HasModifyPasswordAutoChangeSettingsAccess;
            CanModifyCommentSettings = blObj.HasModifyCommentSettingsAccess;
            // Duplicating needs both the caller-supplied permission in the parent and view access
            // to this entry's contents.
            CanDuplicate = canDuplicateInParent && blObj.HasViewEntryContentsAccess;

            AskForCommentOnViewPassword = blObj.AskForCommentOnViewPassword;
            AskForCommentOnSecurityDialog = blObj.AskForCommentOnSecurityDialog;
            AskForCommentOnNotificationsDialog = blObj.AskForCommentOnNotificationsDialog;
            AskForCommentOnProxyDialog = blObj.AskForCommentOnProxyDialog;
            AskForCommentOnReqCommDialog = blObj.AskForCommentOnReqCommDialog;
            AskForCommentOnPasswordAutoChangeDialog = blObj.AskForCommentOnPasswordAutoChangeDialog;
            AskForCommentOnModifyEntries = blObj.AskForCommentOnModifyEntries;
            AskForCommentOnMoveEntries = blObj.AskForCommentOnMoveEntries;

            IsGrouped = isGrouped;
            // ToDictionary throws if two custom fields share a name or if a name is null.
            CustomFields = blObj.CustomUserFields.ToDictionary(f => f.Name, f => f.Value);
            Tags = string.Join(", ", blObj.Tags.Select(t => t.Name));
        }

        #region Private Methods

        /// <summary>
        /// A null date means the credential never expires. Otherwise the date is compared with
        /// DateTimeOffset.Now, and DateTimeOffset compares instants, so differing offsets do not
        /// change the result.
        /// </summary>
        private static bool IsExpiredCredential(DateTimeOffset? date)
        {
            if (date == null)
            {
                return false;
            }
            return date < DateTimeOffset.Now;
        }
        #endregion
    }
}
