using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using BeltaTor.Model;
using BeltaTor.Owin.Tests;
using BeltaTor.TwoFactor.YubiKey.Embedded;
using MelveTec;
using Pleasant.DependencyInjection;
using Xunit;

namespace BeltaTor.TwoFactor.YubiKey.Tests
{
    public class YubiKeyEmbeddedTests
    {
        private static readonly byte[] AesKey = Enumerable.Range(1, 16).Select(x => (byte)(x * 7)).ToArray();
        private static readonly byte[] PrivateId = { 0x8e, 0x2b, 0x11, 0x5a, 0x03, 0xc4 };

        [Fact]
        public void A_key_s_one_time_password_signs_in_once_and_a_replayed_or_tampered_one_is_refused()
        {
            var user = Site.CreateUser("Secret-1", policy =>
            {
                policy.TwoFactorRequired = true;
                policy.SetTwoFactorConfiguration(new YubiKeyEmbeddedPolicyConfiguration());
            });
            // A user administrator sets the key up (the policy lets no account do it itself).
            var principal = Thread.CurrentPrincipal;
            // The key is set up under a principal that holds the administer-users permission.
            Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("http://schemas.priretia.com/ws/2014/12/identity/claims/permission", new AdministerUsersPermission().Identifier) }, "Test"));
            using (var scope = new TransactionDataScope(RepoSource.New<IUser>()))
            {
                var stored = Service.Get<IUserLocator<IUser>>().GetUser(scope.Repository, user.Id);
                var config = stored.DirectPolicy.GetTwoFactorConfiguration<YubiKeyEmbeddedPolicyConfiguration>(YubiKeyEmbedded.ProviderKey);
                stored.SetTwoFactorConfiguration(config.Create("vvcccbhlbcgd", Hex(AesKey), Hex(PrivateId)));
                scope.FlushAndComplete();
            }
            // The previous principal is restored, so later code on this thread runs without that
            // permission.
            Thread.CurrentPrincipal = principal;

            var first = Otp(usage: 3, session: 0);
            Assert.Equal(200, Site.RequestToken(user.UserName, "Secret-1", YubiKeyEmbedded.ProviderKey, first).StatusCode);
            // A replay of the same OTP is refused.
            Assert.Equal(400, Site.RequestToken(user.UserName, "Secret-1", YubiKeyEmbedded.ProviderKey, first).StatusCode);
            var second = Otp(usage: 3, session: 1);
            // Swaps one ModHex character inside the encrypted part, which starts at index 12. This
            // changes the encrypted block.
            var tampered = second.Substring(0, 20) + (second[20] == 'c' ? 'b' : 'c') + second.Substring(21);
            Assert.Equal(400, Site.RequestToken(user.UserName, "Secret-1", YubiKeyEmbedded.ProviderKey, tampered).StatusCode);
            // The refused tampered OTP does not use up the genuine one, and session 1 is newer
            // than session 0.
            Assert.Equal(200, Site.RequestToken(user.UserName, "Secret-1", YubiKeyEmbedded.ProviderKey, second).StatusCode);
        }

        /// <summary>
        /// A YubiKey OTP: the public id, then in ModHex the AES-128 (ECB) block of private id, usage
        /// counter, timestamp, session counter, random and the complemented CRC-16/X-25, little-endian.
        /// </summary>
        private static string Otp(ushort usage, byte session)
        {
            // 6 bytes of private id, 2 of usage, 3 of timestamp, 1 of session and 2 of random make
            // 14 bytes. The CRC makes it 16, one AES block.
            var block = PrivateId.Concat(BitConverter.GetBytes(usage)).Concat(new byte[] { 0x21, 0x43, 0x05, session, 0x99, 0x17 }).ToList();
            ushort crc = 0xffff;
            foreach (var b in block)
            {
                crc ^= b;
                for (var i = 0; i < 8; i++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
            block.AddRange(BitConverter.GetBytes((ushort)~crc));
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                // One block in ECB with no padding, so no IV is needed and the output is exactly
                // 16 bytes.
                var encrypted = aes.CreateEncryptor(AesKey, null).TransformFinalBlock(block.ToArray(), 0, 16);
                // Each nibble picks a character from the ModHex alphabet: 12 characters of public
                // id plus 32 of ciphertext make 44.
                return "vvcccbhlbcgd" + string.Concat(encrypted.Select(b => "cbdefghijklnrtuv"[b >> 4] + "" + "cbdefghijklnrtuv"[b & 0xf]));
            }
        }

        private static string Hex(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "");
    }
}
