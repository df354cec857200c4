using System.Globalization;
using System.Resources;

namespace BeltaTor.Localization
{
    /// <summary>
    /// The RADIUS provider's strings, from BeltaTor_TwoFactor_Radius_Resources.restext.
    /// </summary>
    public class BeltaTor_TwoFactor_Radius_Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's full name, or lookups fail.
        /// </summary>
        public static ResourceManager ResourceManager { get; } = new ResourceManager("BeltaTor.Localization.BeltaTor_TwoFactor_Radius_Resources", typeof(BeltaTor_TwoFactor_Radius_Resources).Assembly);

        /// <summary>
        /// A null Culture makes each lookup use the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string Name => ResourceManager.GetString("Name", Culture);
        public static string Description => ResourceManager.GetString("Description", Culture);
        public static string CantCreatePacket => ResourceManager.GetString("CantCreatePacket", Culture);
        public static string CantConnect => ResourceManager.GetString("CantConnect", Culture);
        /// <summary>
        /// Format string. Verify passes {0} the user name and {1} the reply packet type.
        /// </summary>
        public static string RadiusAccessDenied => ResourceManager.GetString("RadiusAccessDenied", Culture);
        /// <summary>
        /// Format string. Verify passes {0} the provider key, {1} the user name and {2} the host.
        /// </summary>
        public static string OtherRadiusError => ResourceManager.GetString("OtherRadiusError", Culture);
        public static string PortNotParsed => ResourceManager.GetString("PortNotParsed", Culture);
        public static string ConfigurationDisabled => ResourceManager.GetString("ConfigurationDisabled", Culture);
        public static string Unauthorized => ResourceManager.GetString("Unauthorized", Culture);
        public static string CannotDisable => ResourceManager.GetString("CannotDisable", Culture);
    }
}
