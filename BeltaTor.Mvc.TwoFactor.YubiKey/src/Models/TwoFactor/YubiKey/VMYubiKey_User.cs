/*
 * Shows and edits a user's remote "yubikey" account settings, which consist of a single key
 * identity. IsConfigured and Enabled come from the stored account configuration on every load,
 * including display-only loads. The key identity is copied only on full loads. A missing
 * configuration leaves the user not configured, disabled and with no key identity.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.YubiKey.Remote;
using Pleasant.Web.Mvc.ViewModel;

// ReSharper disable RedundantAssignment

namespace BeltaTor.Mvc.Models.TwoFactor.YubiKey
{
    public class VMYubiKey_User : VMBase<VMYubiKey_User, IUser>
    {
        public VMYubiKey_User()
            : base(true)
        {
        }

        #region Model Map
        private ModelMap IdMap = ModelMap(m => (object)m.Id);
        private ModelMap UserNameMap = ModelMap(m => m.UserName);
        #endregion

        #region Get-Only

        [ReadOnly(true)]
        public string UserName { get; set; }

        [ReadOnly(true)]
        public VMTwoFactorProvider Provider { get; set; }

        [ReadOnly(true)]
        public bool IsConfigured { get; set; }

        [ReadOnly(true)]
        public bool Enabled { get; set; }

        #endregion

        #region Account specific

        [Required]
        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "KeyIdentity")]
        public string KeyIdentity { get; set; }

        #endregion


        protected override void DoSpecialLoadFromModel(IUser model, bool displayFieldsOnly)
        {
            Provider = VMTwoFactorProvider.FromModel(new BeltaTor.TwoFactor.YubiKey.Remote.YubiKey());

            var accountConfiguration = model.GetTwoFactorConfiguration<YubiKeyAccountConfiguration>("yubikey");
            IsConfigured = accountConfiguration != null;
            // For example, a configuration with Disabled true gives IsConfigured true but Enabled
            // false.
            Enabled = accountConfiguration != null && !accountConfiguration.Disabled;

            if (displayFieldsOnly) return;

            // KeyIdentity is filled only on a full load with an existing configuration; otherwise
            // it stays null.
            if (accountConfiguration != null)
            {
                Enabled = !accountConfiguration.Disabled;
                KeyIdentity = accountConfiguration.KeyIdentity;
            }
        }


    }
}
