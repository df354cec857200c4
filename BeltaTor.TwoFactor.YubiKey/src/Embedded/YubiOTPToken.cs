using System;
using System.Security.Cryptography;
using Pleasant.Conversion;
using Pleasant.Extensions;

namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    /// <summary>
    /// Plain fields of a YubiKey OTP block. It is a struct, but the byte arrays inside it are still
    /// shared references when it is copied.
    /// </summary>
    public struct YubiOTPToken
    {
        /// <summary>
        /// The 2 to 16 modhex characters that form the key identity. This is the publicly identifiable portion of the OTP
        /// </summary>
        public byte[] PublicIdentifier { get; set; }

        /// <summary>
        /// The decrypted identity
        /// </summary>
        public byte[] Id { get; set; }

        /// <summary>
        /// This field gets non-volatile counter incremented for each use of the key. 
        /// This field will overflow to 0 after 65535 uses.
        /// </summary>
        public UInt16 SessionCounter { get; set; }

        /// <summary>
        /// This field gets incremented once for each new session, i.e. when power is applied. 
        /// </summary>
        public Byte UseCounter { get; set; }

        /// <summary>
        /// This field gets increments at HZ (8 Hz) rate, i.e. 8 increments per second and resets for each new session.
        /// </summary>
        public UInt32 Timestamp { get; set; }

        /// <summary>
        /// Random each time programming mode is entered.
        /// </summary>
        public ushort Nonce { get; set; }

        /// <summary>
        /// CRC-16 (ISO 3309 / HDLC) of all fields with the CRC field initially set to zero
        /// </summary>
        public UInt16 Checksum { get; set; }
    }
}
