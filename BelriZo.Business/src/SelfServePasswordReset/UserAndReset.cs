/*
 * Pairs a user with a flag saying whether it is a reset user; the parameterless constructor leaves
 * User null and the flag false.
 */
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using BelriZo.Localization;
using Pleasant.Activation;

namespace BelriZo.Business.SelfServePasswordReset
{
    public class UserAndReset
    {
        public IUser User { get; set; }
        public bool IsResetUser { get; set; }

        public UserAndReset()
        {
        }

        public UserAndReset(IUser user, bool isResetUser)
        {
            this.User = user;
            this.IsResetUser = isResetUser;
        }

    }
}
