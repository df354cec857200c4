/*
 * JSON body for the current user's password change, holding the old and new password.
 */
namespace BelriZo.Client
{
    public class ChangePasswordArguments
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
