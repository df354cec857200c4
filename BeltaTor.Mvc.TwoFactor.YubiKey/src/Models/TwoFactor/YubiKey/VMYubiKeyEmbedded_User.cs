/*
 * Edits and checks a user's embedded YubiKey account settings: a key identity, an encryption key
 * and an internal id. Loading reads the user's "yubikey-embedded" account configuration.
 * IsConfigured and Enabled are set on every load, while the three key fields are copied only on
 * full loads. Validate first removes spaces from the entered values and writes them back to the
 * properties. It then requires the encryption key to be 32 hexadecimal characters and the internal
 * id to be 12. Each broken rule becomes a result tied to the member's name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.TwoFactor;
using BeltaTor.TwoFactor.YubiKey.Embedded;
using Pleasant.Web.Mvc.ViewModel;
using System.Text.RegularExpressions;

// ReSharper disable RedundantAssignment

namespace BeltaTor.Mvc.Models.TwoFactor.YubiKey
{
    public class VMYubiKeyEmbedded_User : VMBase<VMYubiKeyEmbedded_User, IUser>, IValidatableObject
    {
        public VMYubiKeyEmbedded_User()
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

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "KeyIdentity")]
        [Required]
        public string KeyIdentity { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "EncryptionKey")]
        [Required]
        public string EncryptionKey { get; set; }

        [Display(ResourceType = typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources), Name = "InternalId")]
        [Required]
        public string InternalId { get; set; }

        #endregion

        protected override void DoSpecialLoadFromModel(IUser model, bool displayFieldsOnly)
        {
            Provider = VMTwoFactorProvider.FromModel(new YubiKeyEmbedded());
            var accountConfiguration = model.GetTwoFactorConfiguration<YubiKeyEmbeddedAccountConfiguration>("yubikey-embedded");
            // A missing configuration gives IsConfigured false and Enabled false. An existing one
            // is enabled only when its Disabled flag is false.
            IsConfigured = accountConfiguration != null;
            Enabled = accountConfiguration != null && !accountConfiguration.Disabled;

            if (displayFieldsOnly) return;

            if (accountConfiguration != null)
            {
                KeyIdentity = accountConfiguration.KeyIdentity;
                EncryptionKey = accountConfiguration.EncryptionKey;
                InternalId = accountConfiguration.InternalId;
            }

        }

        /// <summary>
        /// This is a lazy iterator, so nothing, not even the space removal, runs until the results
        /// are enumerated. InternalId is cleaned only after the EncryptionKey results have been
        /// enumerated. All three properties must be non-null, since Replace is called on each.
        /// KeyIdentity is cleaned but not checked as hex.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Replace drops every space, and Trim then removes other leading or trailing
            // whitespace such as tabs; for example " ab cd\t" becomes "abcd".
            KeyIdentity = KeyIdentity.Replace(" ", "").Trim();
            EncryptionKey = EncryptionKey.Replace(" ", "").Trim();

            foreach (var r in ValidateHex(EncryptionKey, 32, "EncryptionKey"))
                yield return r;

            InternalId = InternalId.Replace(" ", "").Trim();

            foreach (var r in ValidateHex(InternalId, 12, "InternalId"))
                yield return r;
        }


        /// <summary>
        /// The length check and the hex check are independent, so one value can yield two results.
        /// With length 12, "zz" fails both checks, while "0123456789ab" passes both. An empty
        /// string fails both, because the pattern needs at least one hex digit.
        /// </summary>
        protected IEnumerable<ValidationResult> ValidateHex(string candidate, int length, string memberName)
        {
            if (candidate.Length != length)
            {
                // The message puts the required length between two localized fragments, for
                // example the number 32 for the encryption key.
                yield return new ValidationResult(
                    $"{BeltaTor_TwoFactor_YubiKey_Mvc_Resources.StringMustBe} {length} {BeltaTor_TwoFactor_YubiKey_Mvc_Resources.CharactersLonLowerCase}",
                    new[] { memberName });
            }

            // \A and \Z anchor the match to the whole value, so any non-hex character anywhere
            // makes it fail.
            if (!Regex.IsMatch(candidate, @"\A\b[0-9a-fA-F]+\b\Z"))
            {
                yield return new ValidationResult(
                    BeltaTor_TwoFactor_YubiKey_Mvc_Resources.InvalidHexString,
                    new[] { memberName });
            }

        }
    }
}
