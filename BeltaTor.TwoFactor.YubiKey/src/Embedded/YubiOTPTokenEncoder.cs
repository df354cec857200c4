/*
 * Builds a YubiKey-style one-time password from a YubiOTPToken and a 16-byte AES key. ToBinary
 * lays the fields out in 16 bytes with a trailing CRC, and Encrypt runs that block through AES.
 * Encode then puts the modhex public identifier in front of the modhex ciphertext, giving the form
 * YubiOTPTokenDecoder.Decode takes apart.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Nito.KitchenSink.CRC;
using BeltaTor.Localization;

namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    public class YubiOTPTokenEncoder
    {
        public string Encode(YubiOTPToken token, byte[] aesEncryptionKey)
        {
            if (aesEncryptionKey.Length != 16)
            {
                throw new ArgumentOutOfRangeException("aesEncryptionKey", BeltaTor_TwoFactor_YubiKey_Resources.AESKeyWrongLength);
            }

            var binaryData = this.ToBinary(token);

            var encodedIdentity = this.Encrypt(binaryData, aesEncryptionKey);

            // A 16-byte block modhex-encodes to 32 characters, the tail length that the decoder
            // and the remote provider split on.
            return ModHexEncoder.Encode(token.PublicIdentifier) + ModHexEncoder.Encode(encodedIdentity);
        }

        /// <summary>
        /// Writes Id (6 bytes), session counter (2), timestamp (3), use counter (1) and nonce (2),
        /// which makes 14 bytes. It then appends the 2-byte CRC of those bytes, for 16 in total.
        /// </summary>
        protected byte[] ToBinary(YubiOTPToken token)
        {
            using (var ms = new MemoryStream(16))
            {
                // Id must be exactly 6 bytes, or the block would not come out at 16 bytes.
                if (token.Id.Length != 6)
                {
                    throw new ArgumentOutOfRangeException("token", BeltaTor_TwoFactor_YubiKey_Resources.OTPTokenWrongLength);
                }

                ms.Write(token.Id, 0, 6);

                var buffer = this.MakeLittleEndian(BitConverter.GetBytes(token.SessionCounter));
                ms.Write(buffer, 0, buffer.Length);

                buffer = this.MakeLittleEndian(BitConverter.GetBytes(token.Timestamp));
                // Only three of the four timestamp bytes are kept; on a little-endian machine
                // 0x00123456 is written as 56 34 12.
                ms.Write(buffer, BitConverter.IsLittleEndian ? 0 : 1, 3);

                ms.Write(new[] { token.UseCounter }, 0, 1);

                buffer = this.MakeLittleEndian(BitConverter.GetBytes(token.Nonce));
                ms.Write(buffer, 0, buffer.Length);

                using (var crc = new CRC16(CRC16.Definition.X25))
                {
                    // At this point ms.ToArray() holds only the first 14 bytes, so the checksum
                    // does not cover itself.
                    var checksumBytes = crc.ComputeHash(ms.ToArray());
                    ms.Write(checksumBytes, 0, checksumBytes.Length);

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// On big-endian machines it reverses the array in place. Either way it returns the same
        /// array it was given.
        /// </summary>
        protected byte[] MakeLittleEndian(byte[] bitConverterBytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                return bitConverterBytes;
            }

            Array.Reverse(bitConverterBytes);
            return bitConverterBytes;
        }

        private byte[] Encrypt(byte[] data, byte[] key)
        {
            using (var aes = Rijndael.Create())
            {
                aes.Padding = PaddingMode.None;
                aes.Mode = CipherMode.ECB;

                var iv = new Byte[16]; // AES takes 16 bytes of empty IV

                using (var encryptor = aes.CreateEncryptor(key, iv))
                {
                    var encrypted = new Byte[data.Length];
                    encryptor.TransformBlock(data, 0, data.Length, encrypted, 0);
                    encryptor.TransformFinalBlock(data, 0, 0); // Nothing left to output

                    return encrypted;
                }
            }
        }
    }
}
