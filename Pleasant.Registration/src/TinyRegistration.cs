/*
 * Creates and checks short registration codes with one key, the private key for creating and the
 * public key for checking. The bundle methods pack the signature and the user info together into
 * one code, so the user info travels inside it. The signature methods produce only the signature,
 * which must then be checked against user info supplied separately. Both kinds encode bytes with
 * HumanizeAlgorithmC and read them back with DehumanizeAlgorithmC.
 */
using Pleasant.Conversion;
using Pleasant.Extensions;
using Pleasant.Security;

namespace Pleasant.Registration
{
    public class TinyRegistration
    {
        private string _KeyXml;
        public TinyRegistration(string privateOrPublicKeyXml)
        {
            _KeyXml = privateOrPublicKeyXml;
        }

        public string CreateRegistrationKeyBundle(string userInfo)
        {
            byte[] userBytes = userInfo.ToBytes();

            byte[] signature = AsymmetricEncryption.SignShort(_KeyXml, userBytes);
            // Signature first, user bytes second; the verify and user-info methods index the
            // unbundled parts in this order.
            var regInfo = new[] { signature, userBytes }.Bundle();
            return regInfo.HumanizeAlgorithmC(7);
        }

        public bool VerifyRegistrationKeyBundle(string registrationKeyBundle)
        {
            try
            {
                var bytes = registrationKeyBundle.DehumanizeAlgorithmC();
                var t = bytes.Unbundle();
                byte[] signature = t[0];
                byte[] userBytes = t[1];
                // Any decode or unbundle failure is caught and reported as false.
                return AsymmetricEncryption.VerifyShort(_KeyXml, signature, userBytes);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the user info without checking the signature and lets malformed input throw, so
        /// verify the bundle first.
        /// </summary>
        public string GetUserInfoFromRegistrationKeyBundle(string registrationKeyBundle)
        {
            var bytes = registrationKeyBundle.DehumanizeAlgorithmC();
            var t = bytes.Unbundle();
            byte[] userInfo = t[1];

            return userInfo.ToStringUTF8();
        }

        public string CreateRegistrationKeySignature(string userInfo)
        {
            byte[] userBytes = userInfo.ToBytes();

            byte[] signature = AsymmetricEncryption.SignShort(_KeyXml, userBytes);
           
            return signature.HumanizeAlgorithmC(7);
        }

        public bool VerifyRegistrationKeySignature(string registrationKeySignature, string userInfo)
        {
            try
            {
                var bytes = registrationKeySignature.DehumanizeAlgorithmC();
                // The user info text must be the same as at creation; any difference in its bytes
                // fails verification.
                byte[] userBytes = userInfo.ToBytes();
                
                return AsymmetricEncryption.VerifyShort(_KeyXml, bytes, userBytes);
            }
            catch
            {
                return false;
            }
        }
    }
}
