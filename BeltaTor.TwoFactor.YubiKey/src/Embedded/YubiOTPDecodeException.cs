/*
 * Gives OTP decoding failures their own exception type so callers can catch them separately; each
 * constructor only forwards to its matching Exception constructor.
 */
using System;

namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    /// <summary>
    /// Thrown when there was a problem decoding a Yubikey OTP.
    /// </summary>
    public class YubiOTPDecodeException : Exception
    {
        public YubiOTPDecodeException()
        {
        }

        public YubiOTPDecodeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the lower-level error as InnerException, so the original cause survives the wrap.
        /// </summary>
        public YubiOTPDecodeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the base exception state from serialized data during deserialization.
        /// </summary>
        protected YubiOTPDecodeException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
