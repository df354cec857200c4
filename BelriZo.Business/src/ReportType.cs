/*
 * Lists the report kinds, each with a display name key looked up in the localized website
 * resources. No values are given, so the members number from 0 in order: PasswordExpiry is 0 and
 * Enrollment is 13.
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Business
{
    public enum ReportType
    {
        /// <summary>
        /// Inserting a member before an existing one shifts every later number, so any integer
        /// value saved earlier would then name a different report.
        /// </summary>
        [Display(Name = "PasswordExpiryReport", ResourceType = typeof(BelriZo_Website_Resources))]
        PasswordExpiry,
        [Display(Name = "PasswordStrengthReport", ResourceType = typeof(BelriZo_Website_Resources))]
        PasswordStrength,
        [Display(Name = "PasswordAgeReport", ResourceType = typeof(BelriZo_Website_Resources))]
        PasswordAge,
        [Display(Name = "PasswordAccessReport", ResourceType = typeof(BelriZo_Website_Resources))]
        PasswordAccess,
        [Display(Name = "AllAccessReport", ResourceType = typeof(BelriZo_Website_Resources))]
        AllAccess,
        [Display(Name = "CredentialAccessReport", ResourceType = typeof(BelriZo_Website_Resources))]
        CredentialAccess,
        [Display(Name = "UserAccessReport", ResourceType = typeof(BelriZo_Website_Resources))]
        UserAccess,
        [Display(Name = "RoleAccessReport", ResourceType = typeof(BelriZo_Website_Resources))]
        RoleAccess,
        [Display(Name = "AccessFrequencyReport", ResourceType = typeof(BelriZo_Website_Resources))]
        AccessFrequency,
        [Display(Name = "AllSettingsReport", ResourceType = typeof(BelriZo_Website_Resources))]
        AllSettings,
        /// <summary>
        /// Load and Role leave the Report suffix off the member name but keep it in the resource
        /// key.
        /// </summary>
        [Display(Name = "LoadReport", ResourceType = typeof(BelriZo_Website_Resources))]
        Load,
        [Display(Name = "RoleReport", ResourceType = typeof(BelriZo_Website_Resources))]
        Role,
        [Display(Name = "AttachmentReport", ResourceType = typeof(BelriZo_Website_Resources))]
        Attachment,
        [Display(Name = "EnrollmentReport", ResourceType = typeof(BelriZo_Website_Resources))]
        Enrollment
    }
}
