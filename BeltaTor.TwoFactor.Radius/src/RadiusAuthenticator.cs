/*
 * Checks a user's second-factor token against a RADIUS server. Verify loads the user's and the
 * policy's radius configurations, builds an Access-Request with GenerateAuthPacket, sends it, and
 * treats only an accept reply as success. The password attribute depends on the policy protocol.
 * CHAP uses an MD5 digest and PAP uses Utils.EncodePapPassword. MSCHAPv2 chains
 * MschapChallengeHash, an MD4 hash of the token, MschapResponse and AddParity. Apart from argument
 * checks, failures are logged and returned as false, not thrown.
 */
using FP.Radius;
using Mono.Security.Cryptography;
using Pleasant.Extensions;
using BeltaTor.Localization;
using BeltaTor.Model;
using Pleasant.Logging;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace BeltaTor.TwoFactor.Radius
{
    public class RadiusAuthenticator : TwoFactorProvider
    {
        #region Constants

        /// <summary>
        /// Both configuration classes pass this key to their base constructors, which ties them to
        /// this provider.
        /// </summary>
        public const string ProviderKey = "radius";

        #endregion

        #region Fields

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        #endregion

        #region Properties

        public override string Identifier
        {
            get { return ProviderKey; }
        }

        public override string Name
        {
            get { return BeltaTor_TwoFactor_Radius_Resources.Name; }
        }

        public override string Description
        {
            get { return BeltaTor_TwoFactor_Radius_Resources.Description; }
        }

        public override bool SupportsEnrollment
        {
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null user or policy, or a null or empty token, throws. Every later failure, including
        /// network errors and rejected replies, is logged and returns false.
        /// </summary>
        public override bool Verify(IUser user, IUserPolicy policy, string token)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }

            if (String.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException("token");
            }

            RadiusAuthenticatorAccountConfiguration accountConfiguration;
            // If either the account or the policy configuration is missing, verification fails
            // before any server is contacted.
            if (!TryGetConfiguration(user, out accountConfiguration))
            {
                return false;
            }

            RadiusAuthenticatorPolicyConfiguration policyConfiguration;
            if (!TryGetConfiguration(policy, out policyConfiguration))
            {
                return false;
            }

            try
            {
                // The policy port is used for authentication. 1813 is the standard RADIUS
                // accounting port.
                RadiusClient client = new RadiusClient(policyConfiguration.ServerUrl, policyConfiguration.SharedSecret, 3000, (uint)policyConfiguration.Port, 1813);
                RadiusPacket authPacket = GenerateAuthPacket(policyConfiguration, user.UserName, token);
                if (authPacket == null)
                {
                    Log.Error(BeltaTor_TwoFactor_Radius_Resources.CantCreatePacket);
                    return false;
                }

                // The blocking send runs on a thread-pool task and waits on Result. An exception
                // inside it therefore arrives as an AggregateException, which the catch below
                // handles.
                RadiusPacket response = Task.Run(() =>
                {
                    return client.SendAndReceivePacket(authPacket, 3);
                }).Result;

                // A null reply is reported as a connection failure.
                if (response == null)
                {
                    Log.Error(BeltaTor_TwoFactor_Radius_Resources.CantConnect);
                    return false;
                }

                // Any other reply code, such as a reject or a challenge, counts as a failed
                // verification.
                if (response.PacketType != RadiusCode.ACCESS_ACCEPT
                    && response.PacketType != RadiusCode.PASSWORD_ACCEPT)
                {
                    Log.Error(String.Format(BeltaTor_TwoFactor_Radius_Resources.RadiusAccessDenied, user.UserName, response.PacketType));
                    return false;
                }
            }
            catch (Exception e)
            {
                // policyConfiguration is always assigned here, because the try block is reached
                // only after it was loaded.
                Log.Error(String.Format(BeltaTor_TwoFactor_Radius_Resources.OtherRadiusError, ProviderKey, user.UserName, policyConfiguration.Host), e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for a protocol value outside the three enum members, and Verify treats that
        /// as a packet error.
        /// </summary>
        protected RadiusPacket GenerateAuthPacket(RadiusAuthenticatorPolicyConfiguration config, string username, string token)
        {
            RadiusPacket authPacket = new RadiusPacket(RadiusCode.ACCESS_REQUEST);
            // The authenticator is set first because every password encoding below reads
            // authPacket.Authenticator.
            authPacket.SetAuthenticator(config.SharedSecret, null);
            // The username, and later the token, are ASCII-encoded, so non-ASCII characters are
            // replaced before hashing.
            authPacket.SetAttribute(new RadiusAttribute(RadiusAttributeType.USER_NAME, Encoding.ASCII.GetBytes(username)));

            switch (config.Protocol)
            {
                case RadiusAuthenticationProtocol.CHAP:
                    authPacket.SetAttribute(new RadiusAttribute(RadiusAttributeType.CHAP_PASSWORD, EncodeChapPassword(authPacket.Identifier, Encoding.ASCII.GetBytes(token), authPacket.Authenticator)));
                    break;
                case RadiusAuthenticationProtocol.PAP:
                    authPacket.SetAttribute(new RadiusAttribute(RadiusAttributeType.USER_PASSWORD, Utils.EncodePapPassword(Encoding.ASCII.GetBytes(token), authPacket.Authenticator, config.SharedSecret)));
                    break;
                case RadiusAuthenticationProtocol.MSCHAPv2:
                    // Vendor 311 attribute 25 carries the MS-CHAP2 response. Attribute 11 carries
                    // the challenge, which here is the request authenticator itself.
                    authPacket.SetAttribute(new VendorSpecificAttribute(311, 25, EncodeMschapV2Response(username, token, authPacket.Identifier, authPacket.Authenticator)));
                    authPacket.SetAttribute(new VendorSpecificAttribute(311, 11, authPacket.Authenticator));
                    break;
                default:
                    return null;
            }

            return authPacket;
        }

        /// <summary>
        /// Builds the CHAP-Password value: the packet identifier followed by MD5(identifier,
        /// password, authenticator), 17 bytes in all.
        /// </summary>
        private byte[] EncodeChapPassword(byte id, byte[] pass, byte[] authenticator)
        {
            return new byte[] { id }.Concat(MD5.Create().ComputeHash(new byte[] { id }.Concat(pass).Concat(authenticator).ToArray())).ToArray();
        }

        /// <summary>
        /// Layout is the identifier, a zero flags byte, the 16-byte peer challenge, 8 reserved zero
        /// bytes and the 24-byte response, 50 bytes total. The peer challenge is random, so each
        /// call yields different bytes.
        /// </summary>
        private byte[] EncodeMschapV2Response(string username, string token, byte id, byte[] authenticator)
        {
            byte[] peerChallenge = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(peerChallenge);
            }

            byte[] usernameBytes = Encoding.ASCII.GetBytes(username);

            byte[] challenge = MschapChallengeHash(peerChallenge, authenticator, usernameBytes);
            // MD4 over the token encoded as UTF-16LE gives a 16-byte hash.
            byte[] hash = MD4.Create().ComputeHash(Encoding.Unicode.GetBytes(token));

            byte[] response = MschapResponse(challenge, hash);

            return new byte[] { id, 0 }.Concat(peerChallenge).Concat(new byte[8]).Concat(response).ToArray();
        }

        /// <summary>
        /// Pads the 16-byte hash with zeros to 21 bytes and splits it into three 7-byte DES keys.
        /// It encrypts the 8-byte challenge under each key, giving 24 bytes.
        /// </summary>
        private byte[] MschapResponse(byte[] challenge, byte[] hash)
        {
            while (hash.Length < 21)
            {
                hash = hash.ConcatItem((byte)0).ToArray();
            }

            byte[] response;
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            {
                // In ECB mode the IV is ignored. With no padding the input length must be a
                // multiple of 8, which the 8-byte challenge hash meets.
                des.IV = new byte[8];
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.None;

                des.Key = AddParity(hash.Take(7).ToArray());
                byte[] first = des.CreateEncryptor().TransformFinalBlock(challenge, 0, challenge.Length);

                des.Key = AddParity(hash.Skip(7).Take(7).ToArray());
                byte[] second = des.CreateEncryptor().TransformFinalBlock(challenge, 0, challenge.Length);

                des.Key = AddParity(hash.Skip(14).Take(7).ToArray());
                byte[] third = des.CreateEncryptor().TransformFinalBlock(challenge, 0, challenge.Length);

                response = first.Concat(second).Concat(third).ToArray();
            }

            return response;
        }

        /// <summary>
        /// Hashes the peer challenge, authenticator and username with SHA-1 in that order. Only the
        /// first 8 of the 20 digest bytes are kept.
        /// </summary>
        private byte[] MschapChallengeHash(byte[] challenge, byte[] authenticator, byte[] username)
        {
            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            {
                sha1.Initialize();
                sha1.TransformBlock(challenge, 0, challenge.Length, null, 0);
                sha1.TransformBlock(authenticator, 0, authenticator.Length, null, 0);
                sha1.TransformBlock(username, 0, username.Length, null, 0);
                // A zero-length final block finishes the hash so that sha1.Hash can be read.
                sha1.TransformFinalBlock(challenge, 0, 0);

                return sha1.Hash.Take(8).ToArray();
            }
        }

        /// <summary>
        /// Spreads the 56 bits of a 7-byte key across 8 bytes, 7 bits each. For seven 0xFF input
        /// bytes, every output byte is 0xFE. keyIn must hold at least 7 bytes.
        /// </summary>
        private byte[] AddParity(byte[] keyIn)
        {
            byte[] keyOut = new byte[8];

            keyOut[0] = (byte)((keyIn[0] >> 1) & 0xFF);
            keyOut[1] = (byte)((((keyIn[0] & 0x01) << 6) | (keyIn[1] >> 2)) & 0xFF);
            keyOut[2] = (byte)((((keyIn[1] & 0x03) << 5) | (keyIn[2] >> 3)) & 0xFF);
            keyOut[3] = (byte)((((keyIn[2] & 0x07) << 4) | (keyIn[3] >> 4)) & 0xFF);
            keyOut[4] = (byte)((((keyIn[3] & 0x0F) << 3) | (keyIn[4] >> 5)) & 0xFF);
            keyOut[5] = (byte)((((keyIn[4] & 0x1F) << 2) | (keyIn[5] >> 6)) & 0xFF);
            keyOut[6] = (byte)((((keyIn[5] & 0x3F) << 1) | (keyIn[6] >> 7)) & 0xFF);
            keyOut[7] = (byte)(keyIn[6] & 0x7F);

            // The shift moves each 7-bit group into the top bits of its byte and leaves the lowest
            // bit 0.
            for (int i = 0; i < 8; i++)
            {
                keyOut[i] = (byte)(keyOut[i] << 1);
            }

            return keyOut;
        }
        #endregion

    }
}
