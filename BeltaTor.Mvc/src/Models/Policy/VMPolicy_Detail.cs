/*
 * Builds a read-only display model of a user policy from an IUserPolicy. Each ModelMap field links
 * a model member to the view property of the same name, and some of them turn raw values into
 * display strings: the lockout duration, the login timeout and the OAuth token timeout. The
 * two-factor provider list has no map. DoSpecialLoadFromModel fills it by taking the provider list
 * from the MVC dependency resolver and combining it with the policy's two-factor configurations.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using Pleasant.Extensions;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Models.Policy
{
    /// <summary>
    /// Marks the class as read-only for component-model consumers, which fits a model that only
    /// shows a policy.
    /// </summary>
    [System.ComponentModel.ReadOnly(true)]
    public class VMPolicy_Detail : VMBase<VMPolicy_Detail, IUserPolicy>
    {
        #region Model Maps

        ModelMap IdMap =
            ModelMap(m => m.Id);

        ModelMap NameMap =
            ModelMap(m => m.Name);

        ModelMap PasswordMinLengthMap =
            ModelMap(m => m.PasswordMinLength);

        ModelMap PasswordMaxLengthMap =
            ModelMap(m => m.PasswordMaxLength);

        ModelMap PasswordMinLowerMap =
            ModelMap(m => m.PasswordMinLower);

        ModelMap PasswordMinUpperMap =
            ModelMap(m => m.PasswordMinUpper);

        ModelMap PasswordMinDigitsMap =
            ModelMap(m => m.PasswordMinDigits);

        ModelMap PasswordMinSpecialMap =
            ModelMap(m => m.PasswordMinSpecial);

        ModelMap PasswordMinVarietyMap =
            ModelMap(m => m.PasswordMinVariety);

        ModelMap LockoutEnabledMap =
            ModelMap(m => m.LockoutEnabled);

        ModelMap LockoutMaxFailuresMap =
            ModelMap(m => m.LockoutMaxFailures);

        /// <summary>
        /// LockoutDuration is nullable on the model but a string here, so this map picks the text
        /// to show. With a value, it is formatted with ToStringHMMSS. With null, it shows the
        /// localized RequiresManualReset text.
        /// </summary>
        ModelMap LockoutDurationMap =
            ModelMap(m => m.LockoutDuration.HasValue ? 
                m.LockoutDuration.Value.ToStringHMMSS()
                : BeltaTor_Mvc_Resources.RequiresManualReset
            );

        ModelMap TwoFactorRequiredMap =
            ModelMap(m => m.TwoFactorRequired);

        ModelMap TwoFactorAllowRememberMap =
            ModelMap(m => m.TwoFactorAllowRemember);

        ModelMap LockoutAlertEnabledMap =
            ModelMap(m => m.LockoutAlertEnabled);

        /// <summary>
        /// The view property is a string, so this map formats the timeout with ToStringGraduated
        /// using fixed arguments. OAuthTokenTimeoutMap uses the same call, so change both together
        /// if both timeouts should keep the same format.
        /// </summary>
        ModelMap LoginTimeoutMap =
            ModelMap(m => m.LoginTimeout
                .ToStringGraduated(1, false)
            );

        ModelMap OAuthTokenTimeoutMap =
            ModelMap(m => m.OAuthTokenTimeout
                .ToStringGraduated(1, false)
            );

        ModelMap CanModifyDisplayNameMap =
            ModelMap(m => m.CanModifyDisplayName);

        ModelMap CanModifyEmailAddressMap =
            ModelMap(m => m.CanModifyEmailAddress);

        ModelMap CanModifyPhoneMap =
            ModelMap(m => m.CanModifyPhone);
        #endregion

        #region Model Definition

        /// <summary>
        /// Name has no Display attribute, so MVC uses the property name itself as its label.
        /// </summary>
        public string Name { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MinimumLength")]
        public int PasswordMinLength { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MaximumLength")]
        public int? PasswordMaxLength { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberLowercaseCharacters")]
        public int PasswordMinLower { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberUppercaseCharacters")]
        public int PasswordMinUpper { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredDigits")]
        public int PasswordMinDigits { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberSpecialCharacters")]
        public int PasswordMinSpecial { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredVariety")]
        public int PasswordMinVariety { get; set; }

        /// <summary>
        /// This property and TwoFactorRequired both use the "Status" resource, so their labels are
        /// identical. The view has to show which section each belongs to.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Status")]
        public bool LockoutEnabled { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MaximumConsecutiveFailures")]
        public int LockoutMaxFailures { get; set; }

        /// <summary>
        /// This is a string, not a duration, because LockoutDurationMap stores either formatted
        /// text or the manual-reset message.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DurationUntilReset")]
        public string LockoutDuration { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Status")]
        public bool TwoFactorRequired { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "BrowserRememberFlag")]
        public bool TwoFactorAllowRemember { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "LockoutAlertEnabled")]
        public bool LockoutAlertEnabled { get; set; }

        /// <summary>
        /// No ModelMap covers this property; only DoSpecialLoadFromModel assigns it.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Configurations")]
        public IEnumerable<VMPolicy_TwoFactorStatus> TwoFactorProviders { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "LoginTimeout")]
        public string LoginTimeout { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "OAuthTokenTimeout")]
        public string OAuthTokenTimeout { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyDisplayNameQuestion")]
        public bool CanModifyDisplayName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyEmailQuestion")]
        public bool CanModifyEmailAddress { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyPhoneNumberQuestion")]
        public bool CanModifyPhone { get; set; }

        #endregion

        public VMPolicy_Detail()
            : base(true)
        {
        }

        /// <summary>
        /// Builds the values that a simple member-to-property map cannot produce. As shown, it does
        /// not check displayFieldsOnly, so the provider list is built on every load.
        /// </summary>
        protected override void DoSpecialLoadFromModel(IUserPolicy model, bool displayFieldsOnly)
        {
            // Sorts enabled providers first, because OrderByDescending puts true before false, and
            // then by Name within each group. For example, A disabled, C enabled and B enabled
            // come out as B, C, A. ToList runs the resolution and the sort once, so the view does
            // not repeat them each time it loops over the list.
            var twoFactorProviders =
                VMPolicy_TwoFactorStatus.FromList(
                    System.Web.Mvc.DependencyResolver.Current.GetService<BeltaTor.TwoFactor.ITwoFactorProviderList>(),
                    model.GetTwoFactorConfigurations())
                .OrderByDescending(x => x.Enabled)
                .ThenBy(x => x.Name)
                .ToList();

            TwoFactorProviders = twoFactorProviders;
        }
    }
}
