using System;

namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    /// <summary>
    /// An invalid character appears in a ModHex encoded string.
    /// </summary>
    public class ModHexEncodingException : Exception
    {
        /// <summary>
        /// Carries only a message; the failing character and position must be written into it by
        /// the thrower.
        /// </summary>
        public ModHexEncodingException(string message)
            : base(message)
        {
        }
    }
}
