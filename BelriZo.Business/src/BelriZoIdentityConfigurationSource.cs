/*
 * Builds the identity configuration from licence activation state and the stored user options.
 * E-mail support is fixed to NotRequired, and the user limit comes from activation.
 */
using System.Linq;
using BelriZo.Business.Data;
using MelveTec;
using BeltaTor;

namespace BelriZo.Business {
    /// <summary>
    /// Provides identity configuration associated with the current business layer.
    /// </summary>
    public class BelriZoIdentityConfigurationSource : IIdentityConfigurationSource {
        public IIdentityConfiguration Build() {
            // The data scope stays open while user options are read and the configuration is put
            // together.
            using (new DataScope(RepoSource.Inherit<IUserOptions>())) {

                // Defaults to Disabled unless a licence branch below grants more. The branches
                // are checked in order, and reset edition takes precedence over registration.
                var directorySupport = DirectorySupportStatus.Disabled;

                if (PasswordServerActivation.IsResetEdition) {
                    directorySupport = DirectorySupportStatus.Enabled;
                } else if (!PasswordServerActivation.IsRegistered) {
                    directorySupport = DirectorySupportStatus.Trial;
                } else if (PasswordServerActivation.HasFeature(PasswordServerActivation.GeneralAD) &&
                    !PasswordServerActivation.IsMultiTenantDemo) {
                    directorySupport = DirectorySupportStatus.Enabled;
                }

                // Single sign-on depends only on the self-serve reset feature flag.
                var singleSignOn = PasswordServerActivation.HasFeature(PasswordServerActivation.SelfServeADReset);

                var options = UserOptions.GetInstance();

                return new IdentityConfiguration(options.InitialRoles.ToList(),
                                                 options.DefaultPolicy,
                                                 PasswordServerActivation.UserLimit,
                                                 EmailSupportStatus.NotRequired,
                                                 options.EmailConfirmationRequired, options.ManualConfirmationRequired,
                                                 directorySupport, singleSignOn, options.AllowRememberMe);
            }
        }
    }
}
