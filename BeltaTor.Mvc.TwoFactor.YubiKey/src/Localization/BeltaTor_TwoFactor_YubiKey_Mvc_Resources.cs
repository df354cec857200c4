using System.Globalization;
using System.Resources;

namespace BeltaTor.Mvc.Localization
{
    /// <summary>
    /// The YubiKey pages' strings, from BeltaTor_TwoFactor_YubiKey_Mvc_Resources.restext.
    /// </summary>
    public class BeltaTor_TwoFactor_YubiKey_Mvc_Resources
    {
        /// <summary>
        /// The base name must match the embedded resource name exactly, or the first lookup throws
        /// MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("BeltaTor.Mvc.Localization.BeltaTor_TwoFactor_YubiKey_Mvc_Resources", typeof(BeltaTor_TwoFactor_YubiKey_Mvc_Resources).Assembly);

        /// <summary>
        /// Static and shared by every request; left null, each lookup uses the current thread's UI
        /// culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property looks the string up on every read, and a key missing from the resources
        /// gives null.
        /// </summary>
        public static string Configured => ResourceManager.GetString("Configured", Culture);
        public static string Disabled => ResourceManager.GetString("Disabled", Culture);
        public static string Enabled => ResourceManager.GetString("Enabled", Culture);
        public static string FailedVerifyOneTimePasswordKeyIdentityField => ResourceManager.GetString("FailedVerifyOneTimePasswordKeyIdentityField", Culture);
        public static string PleaseTryAgain => ResourceManager.GetString("PleaseTryAgain", Culture);
        public static string StringMustBe => ResourceManager.GetString("StringMustBe", Culture);
        public static string CharactersLonLowerCase => ResourceManager.GetString("CharactersLonLowerCase", Culture);
        public static string InvalidHexString => ResourceManager.GetString("InvalidHexString", Culture);
        public static string ApiKey => ResourceManager.GetString("ApiKey", Culture);
        public static string ClientId => ResourceManager.GetString("ClientId", Culture);
        public static string EncryptionKey => ResourceManager.GetString("EncryptionKey", Culture);
        public static string InternalId => ResourceManager.GetString("InternalId", Culture);
        public static string KeyIdentity => ResourceManager.GetString("KeyIdentity", Culture);
        public static string ServerUrls => ResourceManager.GetString("ServerUrls", Culture);
        public static string UserCanConfigureProvider => ResourceManager.GetString("UserCanConfigureProvider", Culture);
        public static string UserCanDisableProvider => ResourceManager.GetString("UserCanDisableProvider", Culture);
    }
}
