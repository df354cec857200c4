/*
 * Turns a YubiKey one-time password string back into a YubiOTPToken using the account's 16-byte
 * AES key. Decode splits the string into a public prefix and a 32-character encrypted tail, then
 * modhex-decodes the tail and decrypts it with Decrypt. It checks the CRC over the 16 plaintext
 * bytes, maps them with FromBinary, and attaches the decoded prefix as PublicIdentifier. It
 * reverses YubiOTPTokenEncoder.Encode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Nito.KitchenSink.CRC;
using Pleasant.Conversion;
using Pleasant.Extensions;
using BeltaTor.Localization;

namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    public class YubiOTPTokenDecoder
    {
        public YubiOTPToken Decode(string oneTimePassword, byte[] aesDescriptionKey)
        {
            if (aesDescriptionKey.Length != 16)
            {
                throw new ArgumentOutOfRangeException("aesDescriptionKey", BeltaTor_TwoFactor_YubiKey_Resources.AESKeyWrongLength);
            }
            // A password of exactly 32 characters is accepted and leaves an empty public prefix. A
            // 44-character password splits into a 12-character prefix and the 32-character tail.
            if (oneTimePassword.Length < 32)
            {
                throw new ArgumentOutOfRangeException("oneTimePassword", BeltaTor_TwoFactor_YubiKey_Resources.OTPPasswordTooShort);
            }

            var modHexTokenIdentity = oneTimePassword.Substring(oneTimePassword.Length - 32, 32);
            var modHexPublicIdentifier = oneTimePassword.Substring(0, oneTimePassword.Length - 32);

            // Decode the modhex values
            var decodedToken = Decrypt(ModHexEncoder.Decode(modHexTokenIdentity), aesDescriptionKey);

            // Verify the checksum
            using (var crc = new CRC16(CRC16.Definition.X25))
            {
                // The hash runs over all 16 bytes, including the checksum the encoder stored at
                // the end. It must equal the fixed two-byte value below, and any other result
                // throws YubiOTPDecodeException.
                var checksumBytes = crc.ComputeHash(decodedToken);

                if (!checksumBytes.SequenceEqual(new Byte[] { 0x47, 0x0F }))
                {
                    throw new YubiOTPDecodeException("Checksum verification failed");
                }
            }

            // Map to the struct for our friends
            var token = this.FromBinary(decodedToken);

            // Assign the public identity as that is supposed to be treated separately
            token.PublicIdentifier = ModHexEncoder.Decode(modHexPublicIdentifier);

            return token;
        }





        /// <summary>
        /// Reads at the offsets the encoder writes: bytes 0–5 Id, 6–7 session counter, from 8
        /// timestamp, 11 use counter, 12–13 nonce, 14–15 checksum. The timestamp bytes are copied
        /// into a zeroed four-byte buffer so that a four-byte read can be used.
        /// </summary>
        protected YubiOTPToken FromBinary(Byte[] data)
        {
            var timestampBytes = new Byte[4];
            data.Slice(8, 11).CopyTo(timestampBytes, 0);

            return new YubiOTPToken
            {
                Id = data.Take(6).ToArray(),
                SessionCounter = ByteArrayConverter.GetUInt16(data, 6),
                Timestamp = ByteArrayConverter.GetUInt(timestampBytes, 0),
                UseCounter = data[11],
                Nonce = ByteArrayConverter.GetUInt16(data, 12),
                Checksum = ByteArrayConverter.GetUInt16(data, 14)
            };
        }

        /// <summary>
        /// Decrypts with AES in ECB mode with no padding, so the data must be a whole number of
        /// 16-byte blocks, and ECB ignores the zero IV. All output comes from TransformBlock, and
        /// TransformFinalBlock is given zero bytes.
        /// </summary>
        private Byte[] Decrypt(Byte[] data, Byte[] key)
        {
            using (var aes = Rijndael.Create())
            {
                aes.Padding = PaddingMode.None;
                aes.Mode = CipherMode.ECB;

                var iv = new Byte[16];

                using (var decryptor = aes.CreateDecryptor(key, iv))
                {
                    var decrypted = new Byte[data.Length];
                    decryptor.TransformBlock(data, 0, data.Length, decrypted, 0);
                    decryptor.TransformFinalBlock(data, 0, 0);

                    return decrypted;
                }
            }
        }

    }
}
