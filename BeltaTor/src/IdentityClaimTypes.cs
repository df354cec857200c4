/*
 * Names the custom claim types that the identity code puts on a ClaimsIdentity.
 */
namespace BeltaTor
{
    public static class IdentityClaimTypes
    {
        public const string SecurityStamp = "BeltaTor.SecurityStamp";
        public const string AccessStamp = "BeltaTor.AccessStamp";
        public const string TwoFactorProvider = "BeltaTor.TwoFactorProvider";
        /// <summary>
        /// The constant name and its value differ; code compares claims by the value string, not by
        /// this name.
        /// </summary>
        public const string AllowTwoFactorBrowserRemember = "BeltaTor.TwoFactorRemember";
        public const string UserSignInPersistent = "BeltaTor.RememberUser";
        public const string PartiallyVerifiedPurpose = "BeltaTor.PartiallyVerified";
        public const string OAuthTokenExpiry = "BeltaTor.OAuthTokenExpiry";
        /// <summary>
        /// Unlike the dotted names above, this one is a full claim type URI.
        /// </summary>
        public const string IdentityProviderClaimType = "http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider";
    }
}
