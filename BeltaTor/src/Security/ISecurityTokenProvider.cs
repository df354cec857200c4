/*
 * Generates and validates tokens bound to a user, a verification value and an optional lifespan.
 */
using System;
using BeltaTor.Model;

namespace BeltaTor.Security
{
    public interface ISecurityTokenProvider
    {
        string GenerateToken(IUser user, string verificationValue, TimeSpan? lifespan);
        bool ValidateToken(IUser user, string verificationValue, string token, TimeSpan? lifespan);
    }
}
