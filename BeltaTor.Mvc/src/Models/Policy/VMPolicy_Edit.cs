/*
 * A view model for editing a user policy: password rules, lockout, two-factor, login and OAuth
 * token timeouts, and which profile fields users may change, each with display and validation
 * attributes. The constructor registers a ModelMap per field, taking values from an IUserPolicy
 * and splitting its three TimeSpan values into separate numeric parts. The properties marked
 * NoAutoSave are the ones DoSpecialSaveToModel writes back itself, rebuilding the TimeSpans from
 * those parts and storing a null lockout duration when LockoutDisableUser is set.
 */
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Policy
{
    public class VMPolicy_Edit : VMBase<VMPolicy_Edit, IUserPolicy>
    {
        /// <summary>
        /// Each map field keeps the object returned by ModelMap in the constructor for one policy
        /// member.
        /// </summary>
        private ModelMap IdMap;

        private ModelMap NameMap;

        private ModelMap PasswordMinLengthMap;

        private ModelMap PasswordMaxLengthMap;

        private ModelMap PasswordMinLowerMap;

        private ModelMap PasswordMinUpperMap;

        private ModelMap PasswordMinDigitsMap;

        private ModelMap PasswordMinSpecialMap;

        private ModelMap PasswordMinVarietyMap;

        private ModelMap LockoutEnabledMap;

        private ModelMap LockoutMaxFailuresMap;

        private ModelMap LockoutHoursMap;

        private ModelMap LockoutMinutesMap;

        private ModelMap LockoutSecondsMap;

        private ModelMap LockoutDisableUserMap;

        private ModelMap TwoFactorRequiredMap;

        private ModelMap TwoFactorAllowRememberMap;

        private ModelMap LockoutAlertEnabledMap;

        private ModelMap LoginTimeoutDaysMap;

        private ModelMap LoginTimeoutHoursMap;

        private ModelMap LoginTimeoutMinutesMap;

        private ModelMap OAuthTokenTimeoutDaysMap;

        private ModelMap OAuthTokenTimeoutHoursMap;

        private ModelMap OAuthTokenTimeoutMinutesMap;

        private ModelMap CanModifyDisplayNameMap;

        private ModelMap CanModifyEmailAddressMap;

        private ModelMap CanModifyPhoneMap;

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Name")]
        [Required]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MinimumLength")]
        [Range(1, 255)]
        public int PasswordMinLength { get; set; }

        /// <summary>
        /// Nullable, so a blank maximum is allowed; DataAnnotations Range treats null as valid. No
        /// rule in this class checks that it is at least PasswordMinLength.
        /// </summary>
        [Range(1, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MaximumLength")]
        public int? PasswordMaxLength { get; set; }

        [Range(0, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberLowercaseCharacters")]
        public int PasswordMinLower { get; set; }

        [Range(0, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberUppercaseCharacters")]
        public int PasswordMinUpper { get; set; }

        [Range(0, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredDigits")]
        public int PasswordMinDigits { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberSpecialCharacters")]
        [Range(0, 255)]
        public int PasswordMinSpecial { get; set; }

        /// <summary>
        /// Unlike the other password counts, this value is limited to 0 through 4.
        /// </summary>
        [Range(0, 4)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredVariety")]
        public int PasswordMinVariety { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EnableLockout")]
        public bool LockoutEnabled { get; set; }

        [Range(0, 2147483647)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MaximumConsecutiveFailures")]
        public int LockoutMaxFailures { get; set; }

        /// <summary>
        /// Has no upper limit of 23, unlike the timeout hour fields, because it holds the lockout's
        /// total hours with whole days folded in.
        /// </summary>
        [Range(0, 2147483647)]
        [NoAutoSave]
        public int LockoutHours { get; set; }

        [Range(0, 59)]
        [NoAutoSave]
        public int LockoutMinutes { get; set; }

        [Range(0, 59)]
        [NoAutoSave]
        public int LockoutSeconds { get; set; }

        /// <summary>
        /// When true, the hour, minute and second fields are ignored on save and the lockout
        /// duration is stored as null.
        /// </summary>
        [NoAutoSave]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DurationUntilReset")]
        public bool LockoutDisableUser { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Status")]
        public bool TwoFactorRequired { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "BrowserRememberFlag")]
        public bool TwoFactorAllowRemember { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "LockoutAlertEnabled")]
        public bool LockoutAlertEnabled { get; set; }

        /// <summary>
        /// Days carries any part of the timeout above 23 hours, which is why only the hour and
        /// minute fields below are capped.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "LoginTimeout")]
        [Range(0, 2147483647)]
        [NoAutoSave]
        public int LoginTimeoutDays { get; set; }

        [NoAutoSave]
        [Range(0, 23)]
        public int LoginTimeoutHours { get; set; }

        [NoAutoSave]
        [Range(0, 59)]
        public int LoginTimeoutMinutes { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "OAuthTokenTimeout")]
        [Range(0, 2147483647)]
        [NoAutoSave]
        public int OAuthTokenTimeoutDays { get; set; }

        [NoAutoSave]
        [Range(0, 23)]
        public int OAuthTokenTimeoutHours { get; set; }

        [NoAutoSave]
        [Range(0, 59)]
        public int OAuthTokenTimeoutMinutes { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyDisplayName")]
        public bool CanModifyDisplayName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyEmailAddress")]
        public bool CanModifyEmailAddress { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyPhoneNumber")]
        public bool CanModifyPhone { get; set; }

        protected override void DoSpecialSaveToModel(IUserPolicy model)
        {
            // A disabled lockout is represented as a null duration rather than as a zero TimeSpan.
            if (LockoutDisableUser)
            {
                model.LockoutDuration = null;
            }
            else
            {
                // Example: 26 hours, 30 minutes and 0 seconds give a duration of 1 day 2:30:00.
                model.LockoutDuration = TimeSpan.FromHours(LockoutHours) + TimeSpan.FromMinutes(LockoutMinutes) + TimeSpan.FromSeconds(LockoutSeconds);
            }
            // Example: 1 day, 2 hours and 30 minutes give 1.02:30:00. Seconds are not part of
            // either timeout, so a stored value with seconds comes back rounded down to whole
            // minutes after a load and save.
            model.LoginTimeout = TimeSpan.FromDays(LoginTimeoutDays) + TimeSpan.FromHours(LoginTimeoutHours) + TimeSpan.FromMinutes(LoginTimeoutMinutes);
            model.OAuthTokenTimeout = TimeSpan.FromDays(OAuthTokenTimeoutDays) + TimeSpan.FromHours(OAuthTokenTimeoutHours) + TimeSpan.FromMinutes(OAuthTokenTimeoutMinutes);
        }

        /// <summary>
        /// The lambdas read members of the policy model; several are computed expressions rather
        /// than plain member accesses.
        /// </summary>
        public VMPolicy_Edit()
            : base(true)
        {
            IdMap = ModelMap(m => m.Id);
            NameMap = ModelMap(m => m.Name);
            PasswordMinLengthMap = ModelMap(m => m.PasswordMinLength);
            PasswordMaxLengthMap = ModelMap(m => m.PasswordMaxLength);
            PasswordMinLowerMap = ModelMap(m => m.PasswordMinLower);
            PasswordMinUpperMap = ModelMap(m => m.PasswordMinUpper);
            PasswordMinDigitsMap = ModelMap(m => m.PasswordMinDigits);
            PasswordMinSpecialMap = ModelMap(m => m.PasswordMinSpecial);
            PasswordMinVarietyMap = ModelMap(m => m.PasswordMinVariety);
            LockoutEnabledMap = ModelMap(m => m.LockoutEnabled);
            LockoutMaxFailuresMap = ModelMap(m => m.LockoutMaxFailures);
            // Casting TotalHours to int drops the fraction, so a 1 day 2:30:15 duration loads as
            // 26 hours while minutes and seconds are read separately as 30 and 15. A null duration
            // loads as zeros in all three fields.
            LockoutHoursMap = ModelMap(m => m.LockoutDuration == null ? 0 : (int)m.LockoutDuration.Value.TotalHours);
            LockoutMinutesMap = ModelMap(m => m.LockoutDuration == null ? 0 : m.LockoutDuration.Value.Minutes);
            LockoutSecondsMap = ModelMap(m => m.LockoutDuration == null ? 0 : m.LockoutDuration.Value.Seconds);
            // Reloads the disable flag from the same null check that the save applies, so the
            // checkbox survives a round trip.
            LockoutDisableUserMap = ModelMap(m => m.LockoutDuration == null);
            TwoFactorRequiredMap = ModelMap(m => m.TwoFactorRequired);
            TwoFactorAllowRememberMap = ModelMap(m => m.TwoFactorAllowRemember);
            LockoutAlertEnabledMap = ModelMap(m => m.LockoutAlertEnabled);
            // Days, Hours and Minutes are TimeSpan components, so hours fall in 0 to 23 and
            // minutes in 0 to 59, matching the Range attributes; a 30-hour timeout loads as 1 day
            // and 6 hours.
            LoginTimeoutDaysMap = ModelMap(m => m.LoginTimeout.Days);
            LoginTimeoutHoursMap = ModelMap(m => m.LoginTimeout.Hours);
            LoginTimeoutMinutesMap = ModelMap(m => m.LoginTimeout.Minutes);
            // Split the same way as the login timeout and rebuilt by the same formula in
            // DoSpecialSaveToModel.
            OAuthTokenTimeoutDaysMap = ModelMap(m => m.OAuthTokenTimeout.Days);
            OAuthTokenTimeoutHoursMap = ModelMap(m => m.OAuthTokenTimeout.Hours);
            OAuthTokenTimeoutMinutesMap = ModelMap(m => m.OAuthTokenTimeout.Minutes);
            CanModifyDisplayNameMap = ModelMap(m => m.CanModifyDisplayName);
            CanModifyEmailAddressMap = ModelMap(m => m.CanModifyEmailAddress);
            CanModifyPhoneMap = ModelMap(m => m.CanModifyPhone);
        }
    }
}
