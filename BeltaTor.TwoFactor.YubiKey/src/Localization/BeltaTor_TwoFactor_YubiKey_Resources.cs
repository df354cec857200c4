using System.Globalization;
using System.Resources;

namespace BeltaTor.Localization
{
    /// <summary>
    /// The YubiKey providers' strings, from BeltaTor_TwoFactor_YubiKey_Resources.restext.
    /// </summary>
    public class BeltaTor_TwoFactor_YubiKey_Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's full name, or lookups fail.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("BeltaTor.Localization.BeltaTor_TwoFactor_YubiKey_Resources", typeof(BeltaTor_TwoFactor_YubiKey_Resources).Assembly);

        /// <summary>
        /// A null Culture makes each lookup use the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string RemoteDescription => ResourceManager.GetString("RemoteDescription", Culture);
        public static string EmbeddedDescription => ResourceManager.GetString("EmbeddedDescription", Culture);
        public static string NotEnabled => ResourceManager.GetString("NotEnabled", Culture);
        public static string SelfConfigDisabled => ResourceManager.GetString("SelfConfigDisabled", Culture);
        public static string AdminEnableDisable => ResourceManager.GetString("AdminEnableDisable", Culture);
        /// <summary>
        /// A key absent from the .restext returns null rather than throwing, so a renamed key fails
        /// silently.
        /// </summary>
        public static string AESKeyWrongLength => ResourceManager.GetString("AESKeyWrongLength", Culture);
        public static string OTPPasswordTooShort => ResourceManager.GetString("OTPPasswordTooShort", Culture);
        public static string OTPTokenWrongLength => ResourceManager.GetString("OTPTokenWrongLength", Culture);
    }
}
