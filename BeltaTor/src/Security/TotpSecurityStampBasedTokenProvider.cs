/*
 * Turns a user's security stamp into a six-digit TOTP code for a given purpose, and checks such
 * codes. The stamp is the HMAC key. The modifier mixes in the purpose and the user id, and a
 * supplied lifespan becomes the time step.
 */
using System;
using System.Globalization;

using BeltaTor.Model;

namespace BeltaTor.Security
{
    /// <summary>
    /// TOTP-based implementation of ISecurityTokenProvider that leverages the user's security stamp as the primary
    /// source of the token.
    /// </summary>
    public sealed class TotpSecurityStampBasedTokenProvider : ISecurityTokenProvider
    {
        public string GenerateToken(IUser user, string verificationValue, TimeSpan? lifespan)
        {
            if (user == null)
                throw new ArgumentNullException("user");

            var token = user.GenerateSecurityToken();
            var options = new Rfc6238Options
            {
                Modifier = GenerateModifier(user, verificationValue)
            };
            // With the default allowance of one past step, a code stays valid through the current
            // and the next step: with a 10-minute lifespan, one issued early in a step lasts
            // almost 20 minutes, and one issued late lasts just over 10.
            if (lifespan.HasValue)
                options.TimeStep = lifespan.Value;

            var code = Rfc6238Service.GenerateCode(token, options);
            // D6 keeps leading zeros, e.g. 4821 becomes "004821".
            return code.ToString("D6", CultureInfo.InvariantCulture);
        }

        public bool ValidateToken(IUser user, string verificationValue, string token, TimeSpan? lifespan)
        {
            int code;
            // Non-numeric tokens fail at once; "004821" parses to 4821 and matches the generated
            // code.
            if (!int.TryParse(token, out code))
                return false;

            var stampToken = user.GenerateSecurityToken();
            var options = new Rfc6238Options
            {
                Modifier = GenerateModifier(user, verificationValue)
            };
            if (lifespan.HasValue)
                options.TimeStep = lifespan.Value;

            return stampToken != null && Rfc6238Service.ValidateCode(stampToken, code, options);
        }

        private static string GenerateModifier(IUser user, string verificationValue)
        {
            // E.g. purpose "ResetPassword" gives "Totp:ResetPassword:" followed by the user id, so
            // codes never carry over between purposes or users.
            return $"Totp:{verificationValue}:{user.Id}";
        }
    }
}
