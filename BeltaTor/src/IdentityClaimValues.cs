/*
 * Values stored in claims, such as the purpose of a partial sign-in and the identity provider
 * name.
 */
namespace BeltaTor
{
    public static class IdentityClaimValues
    {
        public const string SignInTwoFactor = "TwoFactor";
        public const string SignInPasswordChange = "PasswordChange";
        public const string SignInEnrollTwoFactor = "EnrollTwoFactor";
        public const string IdentityProviderClaimValue = "BeltaTor";
    }
}
