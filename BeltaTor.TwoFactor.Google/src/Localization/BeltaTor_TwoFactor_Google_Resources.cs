using System.Globalization;
using System.Resources;

namespace BeltaTor.Localization
{
    /// <summary>
    /// The authenticator-app provider's strings, from BeltaTor_TwoFactor_Google_Resources.restext.
    /// </summary>
    public class BeltaTor_TwoFactor_Google_Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's full name, or lookups fail.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("BeltaTor.Localization.BeltaTor_TwoFactor_Google_Resources", typeof(BeltaTor_TwoFactor_Google_Resources).Assembly);

        /// <summary>
        /// A null Culture makes each lookup use the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string Description => ResourceManager.GetString("Description", Culture);
        public static string NotEnabled => ResourceManager.GetString("NotEnabled", Culture);
        public static string SelfConfigDisabled => ResourceManager.GetString("SelfConfigDisabled", Culture);
    }
}
