namespace BeltaTor.Mvc.Models.TwoFactor
{
    using BeltaTor.TwoFactor;
    using Pleasant.Web.Mvc.ViewModel;

    /// <summary>
    /// Read-only list entry for a second-factor provider's state for one user, keyed by the
    /// provider's string identifier.
    /// </summary>
    [System.ComponentModel.ReadOnly(true)]
    public class VMTwoFactorProviderStatus : VMBaseGeneric<VMTwoFactorProviderStatus, TwoFactorProviderStatus, string>
    {
        /// <summary>
        /// Id takes the provider's Identifier, matching the string key type of this view model;
        /// Name comes from the provider, and Enabled and Default from the status itself.
        /// </summary>
        public VMTwoFactorProviderStatus()
            : base(false)
        {
            IdMap = ModelMap(m => m.Provider.Identifier);
            NameMap = ModelMap(m => m.Provider.Name);
            EnabledMap = ModelMap(m => m.IsEnabled);
            DefaultMap = ModelMap(m => m.IsDefault);
        }

        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Default { get; set; }

        protected override bool ModelExists()
        {
            return false;
        }

        private ModelMap IdMap;
        private ModelMap NameMap;
        private ModelMap EnabledMap;
        private ModelMap DefaultMap;
    }
}
