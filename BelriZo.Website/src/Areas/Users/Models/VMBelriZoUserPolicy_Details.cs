/*
 * Read-only display model for a user policy. The model-taking constructor copies each field from
 * BelriZoUserPolicy. Time spans are turned into display strings, and the default IP filtering
 * action is converted to text. The two-factor provider list is built by merging the registered
 * providers with the policy's configurations. Display attributes take every label from resource
 * classes, so the views show localized captions. The parameterless constructor leaves every
 * property at its default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pleasant.Extensions;
using BelriZo.Business;
using BelriZo.Business.Policies;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.Policy;
using BeltaTor.TwoFactor;
using BeltaTor.Localization;
using BelriZo.Localization;
using VMTextResources = BelriZo.Localization.BelriZo_Website_Resources;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.Users.Models
{
    public class VMBelriZoUserPolicy_Details
    {
        public VMBelriZoUserPolicy_Details()
        {
        }

        public VMBelriZoUserPolicy_Details(BelriZoUserPolicy model)
        {


            Id = model.Id;
            Name = model.Name;

            PasswordMinLength = model.PasswordMinLength;
            PasswordMaxLength = model.PasswordMaxLength;
            PasswordMinLower = model.PasswordMinLower;
            PasswordMinUpper = model.PasswordMinUpper;
            PasswordMinDigits = model.PasswordMinDigits;
            PasswordMinSpecial = model.PasswordMinSpecial;
            PasswordMinVariety = model.PasswordMinVariety;

            LockoutEnabled = model.LockoutEnabled;
            LockoutMaxFailures = model.LockoutMaxFailures;
            // A null duration shows the RequiresManualReset resource text instead of a time;
            // otherwise the duration is formatted with ToStringHMMSS.
            LockoutDuration = model.LockoutDuration?.ToStringHMMSS() ??
                              BeltaTor_Mvc_Resources.RequiresManualReset;

            TwoFactorRequired = model.TwoFactorRequired;
            TwoFactorAllowRemember = model.TwoFactorAllowRemember;

            LockoutAlertEnabled = model.LockoutAlertEnabled;
            LockoutUserAlertEnabled = model.LockoutUserAlertEnabled;

            // Unlike LockoutDuration, these two timeouts get no null fallback; each goes straight
            // through ToStringGraduated.
            LoginTimeout = model.LoginTimeout.ToStringGraduated();
            OAuthTokenTimeout = model.OAuthTokenTimeout.ToStringGraduated();

            CanModifyDisplayName = model.CanModifyDisplayName;
            CanModifyEmailAddress = model.CanModifyEmailAddress;
            CanModifyPhone = model.CanModifyPhone;



            // The view gets the action as a string, so the raw enum value is not exposed.
            DefaultAction = IpFilteringActionHelper.Convert(model.DefaultAction);

            // The provider list comes from DependencyResolver.Current, so an MVC dependency
            // resolver able to supply ITwoFactorProviderList must be set up when this runs. The
            // descending bool sort puts enabled providers first, and ThenBy orders each group by
            // name. For example, B enabled, A disabled and C enabled gives B, C, A. ToList
            // materializes the order once.
            TwoFactorProviders = VMPolicy_TwoFactorStatus
                .FromList(DependencyResolver.Current.GetService<ITwoFactorProviderList>(),
                    model.TwoFactorConfigurations)
                .OrderByDescending(x => x.Enabled)
                .ThenBy(x => x.Name)
                .ToList();
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "MinimumLength")]
        public int PasswordMinLength { get; set; }

        /// <summary>
        /// Only the maximum length is nullable; every minimum is a plain int.
        /// </summary>
        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "MaximumLength")]
        public int? PasswordMaxLength { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "RequiredNumberLowercaseCharacters")]
        public int PasswordMinLower { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "RequiredNumberUppercaseCharacters")]
        public int PasswordMinUpper { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "RequiredDigits")]
        public int PasswordMinDigits { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "RequiredNumberSpecialCharacters")]
        public int PasswordMinSpecial { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "RequiredVariety")]
        public int PasswordMinVariety { get; set; }

        /// <summary>
        /// Both this and TwoFactorRequired use the same Status label, so the view has to place them
        /// under different headings to tell them apart.
        /// </summary>
        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "Status")]
        public bool LockoutEnabled { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "MaximumConsecutiveFailures")]
        public int LockoutMaxFailures { get; set; }

        /// <summary>
        /// This is a string rather than a TimeSpan because it holds either formatted time or the
        /// manual-reset text.
        /// </summary>
        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "DurationUntilReset")]
        public string LockoutDuration { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "Status")]
        public bool TwoFactorRequired { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "BrowserRememberFlag")]
        public bool TwoFactorAllowRemember { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "LockoutAlertEnabled")]
        public bool LockoutAlertEnabled { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "LockoutUserAlertEnabled")]
        public bool LockoutUserAlertEnabled { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "Configurations")]
        public IEnumerable<VMPolicy_TwoFactorStatus> TwoFactorProviders { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "LoginTimeout")]
        public string LoginTimeout { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "OAuthTokenTimeout")]
        public string OAuthTokenTimeout { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "ModifyDisplayNameQuestion")]
        public bool CanModifyDisplayName { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "ModifyEmailQuestion")]
        public bool CanModifyEmailAddress { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "ModifyPhoneNumberQuestion")]
        public bool CanModifyPhone { get; set; }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "DefaultAction")]
        public string DefaultAction { get; set; }
    }
}
