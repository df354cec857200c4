namespace BeltaTor.Owin
{
    /// <summary>
    /// Security Sub-Systems that participate in the OWIN pipeline can include an authentication type to identify which participated.
    /// </summary>
    public static class DefaultAuthenticationTypes
    {
        /// <summary>
        /// These strings are written into cookies and looked up by name, so changing one makes
        /// existing cookies of that type unreadable.
        /// </summary>
        public const string ApplicationCookie = "ApplicationCookie";

        public const string ExternalCookie = "ExternalCookie";

        public const string PartiallyVerifiedCookie = "PartiallyVerifiedCookie";

        public const string TwoFactorRememberBrowserCookie = "TwoFactorRememberBrowser";

        public const string OAuth = "ApplicationBasicOAuth";
    }
}
