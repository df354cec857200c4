/*
 * Builds a read-only account detail view from one user by handing each section (general,
 * authentication, two-factor) to its own FromModel factory, with the identity configuration and
 * provider list passed through.
 */
using System.ComponentModel;
using BeltaTor.Model;
using BeltaTor.TwoFactor;

namespace BeltaTor.Mvc.Models.Account
{
    [ReadOnly(true)]
    public class VMAccount_Detail
    {
        public string DirectoryQualifiedName { get; set; }
        public VMAccount_Detail_General General { get; set; }
        public VMAccount_Detail_Authentication Authentication { get; set; }
        public VMAccount_Detail_TwoFactor TwoFactor { get; set; }

        /// <summary>
        /// Null General gives false. Otherwise true when the display name is modifiable, or when
        /// email or phone is modifiable while its Change flag is false. For example, an email that
        /// is both modifiable and changeable, with nothing else set, gives false.
        /// </summary>
        [ReadOnly(true)]
        public bool CanEditDetail => General != null && (General.CanModifyDisplayName || (General.CanModifyEmailAddress && !General.CanChangeEmailAddress) || (General.CanModifyPhone && !General.CanChangePhone));

        public static VMAccount_Detail FromModel(IUser model, IIdentityConfiguration identityConfig, IIdentityMvcConfiguration identityMvcConfiguration, ITwoFactorProviderList twoFactorProviders)
        {
            return new VMAccount_Detail
            {
                DirectoryQualifiedName = model.DirectoryQualifiedName(),
                General = VMAccount_Detail_General.FromModel(model, identityConfig, identityMvcConfiguration),
                Authentication = VMAccount_Detail_Authentication.FromModel(model, identityConfig),
                TwoFactor = VMAccount_Detail_TwoFactor.FromModel(model, identityConfig, twoFactorProviders)
            };
        }
    }
}
