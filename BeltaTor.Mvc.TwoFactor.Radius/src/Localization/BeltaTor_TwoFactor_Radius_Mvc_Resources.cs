using System.Globalization;
using System.Resources;

namespace BeltaTor.Mvc.Localization
{
    /// <summary>
    /// The RADIUS pages' strings, from BeltaTor_TwoFactor_Radius_Mvc_Resources.restext.
    /// </summary>
    public class BeltaTor_TwoFactor_Radius_Mvc_Resources
    {
        /// <summary>
        /// The base name must match this class's namespace and the .restext file name, or every
        /// lookup below fails.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("BeltaTor.Mvc.Localization.BeltaTor_TwoFactor_Radius_Mvc_Resources", typeof(BeltaTor_TwoFactor_Radius_Mvc_Resources).Assembly);

        /// <summary>
        /// A null Culture makes lookups use the current thread's UI culture. Being static, setting
        /// it affects every caller.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// ArgumentNull is formatted with the failing property name as {0}.
        /// NoConfigurationRequired, ConfigurationFailed and Configured are formatted with the
        /// provider name as {0}.
        /// </summary>
        public static string AlreadyEnrolled => ResourceManager.GetString("AlreadyEnrolled", Culture);
        public static string ArgumentNull => ResourceManager.GetString("ArgumentNull", Culture);
        public static string ConfigurationFailed => ResourceManager.GetString("ConfigurationFailed", Culture);
        public static string Configured => ResourceManager.GetString("Configured", Culture);
        public static string Disabled => ResourceManager.GetString("Disabled", Culture);
        public static string Enabled => ResourceManager.GetString("Enabled", Culture);
        public static string FipsError => ResourceManager.GetString("FipsError", Culture);
        public static string NoConfigurationRequired => ResourceManager.GetString("NoConfigurationRequired", Culture);
        public static string Port => ResourceManager.GetString("Port", Culture);
        public static string Protocol => ResourceManager.GetString("Protocol", Culture);
        public static string ServerUrl => ResourceManager.GetString("ServerUrl", Culture);
        public static string SharedSecret => ResourceManager.GetString("SharedSecret", Culture);
        public static string UserCanEnroll => ResourceManager.GetString("UserCanEnroll", Culture);
        public static string Username => ResourceManager.GetString("Username", Culture);
    }
}
