using BeltaTor.Model;
using BeltaTor.Security;

namespace BeltaTor.Security
{
    /// <summary>
    /// Security token extension methods.
    /// </summary>
    public static class SecurityTokenExtensions
    {
        /// <summary>
        /// Generates a security token for the user.
        /// </summary>
        public static SecurityToken GenerateSecurityToken(this IUser user)
        {
            // Returns null for a null user, so callers must check the result before using it.
            if (user == null)
                return null;
            return new SecurityToken(user.Info.SecurityStamp);
        }
    }
}
