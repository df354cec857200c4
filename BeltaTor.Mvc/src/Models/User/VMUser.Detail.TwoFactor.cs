/*
 * Builds a read-only summary of the two-factor providers available to a user, for a detail view.
 * FromModel gets the provider list from the MVC dependency resolver, wraps each provider status in
 * a view model and picks out the default one.
 */
namespace BeltaTor.Mvc.Models.User
{
    using BeltaTor;
    using BeltaTor.Model;
    using BeltaTor.Mvc.Localization;
    using BeltaTor.Mvc.Models.TwoFactor;
    using BeltaTor.TwoFactor;
    using Pleasant.Web.Mvc.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Web;
    using System.Web.Mvc;

    [ReadOnly(true)]
    public class VMUser_Detail_TwoFactor
    {
        public Guid Id { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "TwoFactorAuthentication")]
        public IEnumerable<VMTwoFactorProviderStatus> Providers { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Default")]
        public string DefaultProvider { get; set; }

        public static VMUser_Detail_TwoFactor FromModel(IUser model, IIdentityConfiguration identityConfig)
        {
            var tfpl = DependencyResolver.Current.GetService<ITwoFactorProviderList>();

            // Enabled providers sort first, then by name. Enabled B, disabled A and enabled C come
            // out as B, C, A.
            var providers = tfpl.GetProvidersFor(model, identityConfig)
                .Select(VMBaseDynamic<VMTwoFactorProviderStatus, TwoFactorProviderStatus>.FromModel)
                .OrderByDescending(x => x.Enabled)
                .ThenBy(x => x.Name)
                .ToList();

            // Null, not an empty object, signals that the user has no providers to show.
            if (!providers.Any())
                return null;

            var result = new VMUser_Detail_TwoFactor
            {
                Id = model.Id,
                Providers = providers,
                DefaultProvider = providers.Any(x => x.Default) ? providers.Single(x => x.Default).Id : null,
            };

            return result;
        }
    }
}
