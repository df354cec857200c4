/*
 * Builds the read-only two-factor section of an account detail page for one user: the providers
 * available to them, whether this browser is remembered for that user, and which provider is the
 * default. It returns null when no provider applies, so there is no form to show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security.Claims;
using Pleasant.Extensions;
using BeltaTor.Mvc.Models.TwoFactor;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using Microsoft.Owin.Security;
using Pleasant.Web.Mvc.ViewModel;
using System.Web;

namespace BeltaTor.Mvc.Models.Account
{
    [System.ComponentModel.ReadOnly(true)]
    public class VMAccount_Detail_TwoFactor
    {
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = nameof(BeltaTor_Mvc_Resources.SkipTwoFactor))]
        public bool RememberBrowser { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = nameof(BeltaTor_Mvc_Resources.TwoFactorAuthentication))]
        public IEnumerable<VMTwoFactorProviderStatus> Providers { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = nameof(BeltaTor_Mvc_Resources.Default))]
        public string DefaultProvider { get; set; }

        public static VMAccount_Detail_TwoFactor FromModel(Model.IUser model, IIdentityConfiguration identityConfig, ITwoFactorProviderList twoFactorProviders)
        {
            // Enabled providers come first and each group is sorted by name, so active methods
            // lead the list.
            var providers = twoFactorProviders
                .GetProvidersFor(model, identityConfig)
                .Select(VMTwoFactorProviderStatus.FromModel)
                .OrderByDescending(x => x.Enabled)
                .ThenBy(x => x.Name)
                .ToList();

            if (!providers.Any())
            {
                return null; // no twofactor providers configured, no need to create form
            }

            // Reads the remember-browser cookie identity through the current request's OWIN
            // context, so this needs a live HttpContext.
            var rememberDevice = HttpContext.Current.GetOwinContext().Authentication.GetPassiveIdentity("TwoFactorRememberBrowser");

            // Single throws if more than one provider is marked default; with none,
            // DefaultProvider stays null.
            return new VMAccount_Detail_TwoFactor
            {
                RememberBrowser = rememberDevice?.GetUserId() == model.Id, // remember if rememberdevice cookie matches user
                Providers = providers,
                DefaultProvider = providers.Any(x => x.Default) ? providers.Single(x => x.Default).Id : null
            };
        }
    }
}
