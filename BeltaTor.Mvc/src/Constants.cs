namespace BeltaTor.Mvc
{
    /// <summary>
    /// Keys shared across the assembly.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// OWIN environment key under which the MVC configuration is cached per context.
        /// </summary>
        public const string IdentityMvcConfigurationKey = "BeltaTor.IdentityMvcConfiguration";

        /// <summary>
        /// OWIN environment key under which the identity configuration is cached per context.
        /// </summary>
        public const string IdentityConfigurationKey = "BeltaTor.IdentityConfiguration";
    }
}
