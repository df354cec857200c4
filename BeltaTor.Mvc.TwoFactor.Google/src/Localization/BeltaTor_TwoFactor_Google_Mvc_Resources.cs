using System.Globalization;
using System.Resources;

namespace BeltaTor.Mvc.Localization
{
    /// <summary>
    /// The authenticator-app pages' strings, from BeltaTor_TwoFactor_Google_Mvc_Resources.restext.
    /// </summary>
    public class BeltaTor_TwoFactor_Google_Mvc_Resources
    {
        /// <summary>
        /// The base name must match this class's namespace and the .restext file name. If either is
        /// renamed without changing this string, every lookup below fails.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("BeltaTor.Mvc.Localization.BeltaTor_TwoFactor_Google_Mvc_Resources", typeof(BeltaTor_TwoFactor_Google_Mvc_Resources).Assembly);

        /// <summary>
        /// A null Culture makes each lookup use the current thread's UI culture. The property is
        /// static, so setting it changes the text for every caller in the process.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string AlreadyEnrolled => ResourceManager.GetString("AlreadyEnrolled", Culture);
        public static string ConfigurationFailed => ResourceManager.GetString("ConfigurationFailed", Culture);
        public static string Configured => ResourceManager.GetString("Configured", Culture);
        public static string Disabled => ResourceManager.GetString("Disabled", Culture);
        public static string Enabled => ResourceManager.GetString("Enabled", Culture);
        public static string PleaseTryAgain => ResourceManager.GetString("PleaseTryAgain", Culture);
        public static string Updated => ResourceManager.GetString("Updated", Culture);
        public static string UserCanGenerateCode => ResourceManager.GetString("UserCanGenerateCode", Culture);
        public static string UserCanDisableProvider => ResourceManager.GetString("UserCanDisableProvider", Culture);
        public static string UserCanEnroll => ResourceManager.GetString("UserCanEnroll", Culture);
        public static string ServiceName => ResourceManager.GetString("ServiceName", Culture);
    }
}
