/*
 * Converts BouncyCastle certificates and private keys to and from Base64 text so they can be
 * stored as strings, with each Decode method reversing its matching Encode method;
 * Convert.FromBase64String throws FormatException on malformed input.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;

namespace BelriZo.Proxy.Certificates
{
    public static class CertificateEncoder
    {
        public static string EncodeCert(X509Certificate certificate)
        {
            return Convert.ToBase64String(certificate.GetEncoded());
        }

        public static X509Certificate DecodeCert(string encodedCertificate)
        {
            var decodedBytes = Convert.FromBase64String(encodedCertificate);
            return new X509CertificateParser().ReadCertificate(decodedBytes);
        }

        public static string EncodeKey(AsymmetricKeyParameter key)
        {
            // The key is wrapped as a PKCS#8 PrivateKeyInfo in DER form, which is the layout
            // PrivateKeyFactory.CreateKey reads back in DecodeKey.
            return Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(key).ToAsn1Object().GetDerEncoded());
        }

        public static AsymmetricKeyParameter DecodeKey(string encodedKey)
        {
            return PrivateKeyFactory.CreateKey(Convert.FromBase64String(encodedKey));
        }
    }
}
