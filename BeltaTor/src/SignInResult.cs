/*
 * Result strings for sign-in. Beside Success there is one generic verification failure, a
 * directory verification failure, an import failure, a failure for an Active Directory user name
 * that is too long, several steps the user still needs, such as two-factor, email or manual
 * confirmation, a password change or two-factor enrollment, and LockedOut.
 */
namespace BeltaTor
{
    public static class SignInResult
    {
        public const string Success = "Success";
        public const string VerificationFailure = "VerificationFailure";
        public const string DirectoryVerificationFailure = "DirectoryVerificationFailure";
        public const string ImportFailure = "ImportFailure";
        public const string ADLongUsernameFailure = "ADLongUsernameFailure";
        public const string RequiresTwoFactor = "RequiresTwoFactor";
        public const string RequiresEmailConfirmation = "RequiresEmailConfirmation";
        /// <summary>
        /// Kept apart from RequiresEmailConfirmation because the user has no email address set.
        /// </summary>
        public const string RequiresEmailConfirmationNoEmailSet = "RequiresEmailConfirmationNoEmailSet";
        public const string RequiresManualConfirmation = "RequiresManualConfirmation";
        public const string RequiresPasswordChange = "RequiresPasswordChange";
        public const string RequiresTwoFactorEnrollment = "RequiresTwoFactorEnrollment";
        /// <summary>
        /// Each value is the same as its constant name, so a stored or compared result reads the
        /// same as the code.
        /// </summary>
        public const string LockedOut = "LockedOut";
    }
}
