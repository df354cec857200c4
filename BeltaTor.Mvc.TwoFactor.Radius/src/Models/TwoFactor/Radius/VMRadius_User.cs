/*
 * Binds a user's RADIUS two-factor state to a view model. Loading reads the account configuration
 * stored under the "radius" key, and Enabled is true only when that configuration exists and is
 * not disabled. FromConfigurations instead builds a new instance from a policy configuration,
 * copying only its enabled state.
 */
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.Radius;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.TwoFactor.Radius
{
    public class VMRadius_User : VMBase<VMRadius_User, IUser>
    {
        [ReadOnly(true)]
        public VMTwoFactorProvider Provider { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_Radius_Mvc_Resources), Name = nameof(BeltaTor_TwoFactor_Radius_Mvc_Resources.Enabled))]
        public bool Enabled { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_Radius_Mvc_Resources), Name = nameof(BeltaTor_TwoFactor_Radius_Mvc_Resources.Username))]
        public string Username { get; set; }


        public static VMRadius_User FromConfigurations(RadiusAuthenticator provider, RadiusAuthenticatorPolicyConfiguration policyConfiguration)
        {
            var result = new VMRadius_User()
            {
                Enabled = !policyConfiguration.Disabled
            };
            return result;
        }

        protected override void DoSpecialLoadFromModel(IUser model, bool displayFieldsOnly)
        {
            Provider = VMTwoFactorProvider.FromModel(new RadiusAuthenticator());
            var accountConfig = model.GetTwoFactorConfiguration<RadiusAuthenticatorAccountConfiguration>("radius");
            // This is set before the display-only return, so read-only views also get the enabled
            // state, and a missing configuration counts as disabled.
            Enabled = accountConfig != null && !accountConfig.Disabled;
            if (displayFieldsOnly)
            {
                return;
            }

            if (accountConfig != null)
            {
                Enabled = !accountConfig.Disabled;
            }

        }

        private ModelMap IdMap;
        public VMRadius_User() : base(loadDefaults: true)
        {
            IdMap = ModelMap(m => m.Id);
        }
    }
}
