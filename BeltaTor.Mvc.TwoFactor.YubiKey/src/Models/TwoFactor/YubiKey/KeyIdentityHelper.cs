/*
 * Splits YubiKey input into its key identity: a string longer than 32 characters counts as an OTP
 * and loses its last 32, so 44 characters leave 12.
 */
using System;

namespace BeltaTor.Mvc.Models.TwoFactor.YubiKey
{
    static class KeyIdentityHelper
    {
        public static string GetKeyIdentity(string s)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            if (IsOTP(s))
                return s.Substring(0, s.Length - 32);

            return s;
        }

        public static bool IsOTP(string s)
        {
            if (s == null)
                throw new ArgumentNullException("s");

            return s.Length > 32;
        }
    }
}
