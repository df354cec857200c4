using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Fiddler;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.X509;
using Pleasant.Logging;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace BelriZo.Proxy.Certificates
{
    /// <summary>
    /// Makes the proxy's root authority, kept in the root certificate store, and for each host whose HTTPS traffic
    /// the proxy decrypts a certificate signed by it (one key pair serves all hosts).
    /// </summary>
    public class BCCertMaker : ICertificateProvider3
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// One generator for keys, serial numbers and PKCS#12 encryption.
        /// </summary>
        private static readonly SecureRandom Random = new SecureRandom();

        private readonly ICertificateAuthorityInfo _authorityInfo;
        private readonly IRootCertificateStore _rootCertificateStore;
        /// <summary>
        /// Host names compare without case, so "Example.com" and "example.com" share one
        /// certificate.
        /// </summary>
        private readonly ConcurrentDictionary<string, X509Certificate2> _hostCertificates =
            new ConcurrentDictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Guards the root and the shared host key pair; the host certificate cache has no lock of
        /// its own.
        /// </summary>
        private readonly object _lock = new object();
        private X509Certificate _rootCert;
        private AsymmetricKeyParameter _rootKey;
        private AsymmetricCipherKeyPair _hostKeys;

        public BCCertMaker(ICertificateAuthorityInfo authorityInfo, IRootCertificateStore rootCertificateStore)
        {
            _authorityInfo = authorityInfo;
            _rootCertificateStore = rootCertificateStore;
        }

        /// <summary>
        /// Loads the stored root, or makes a self-signed one (ten years) and stores it.
        /// </summary>
        public bool CreateRootCertificate()
        {
            lock (_lock)
            {
                // A root already held or loaded from the store is kept, so this makes a root at
                // most once while the store has none.
                if (_rootCert != null || _rootCertificateStore.LoadRootCertificate(out _rootCert, out _rootKey))
                {
                    return true;
                }
                var keys = NewKeyPair();
                var name = Name(_authorityInfo.RootCN);
                var generator = NewGenerator(name, name, keys.Public, 10);
                // A critical CA constraint and a key usage limited to signing certificates and
                // CRLs.
                generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
                generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.KeyCertSign | KeyUsage.CrlSign));
                _rootCert = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, Random));
                _rootKey = keys.Private;
                // Saved so that later runs load this root instead of making a new one.
                _rootCertificateStore.SaveRootCertificate(_rootCert, _rootKey);
                Log.Info("Created the SSO root certificate " + _rootCert.SubjectDN);
                return true;
            }
        }

        /// <summary>
        /// The host's certificate with its private key, the host in its subject alternative name; null when none can
        /// be made.
        /// </summary>
        public X509Certificate2 GetCertificateForHost(string sHostname)
        {
            try
            {
                // Makes sure _rootCert and _rootKey are set before any host certificate is signed.
                CreateRootCertificate();
                // Under contention GetOrAdd may build a host's certificate more than once, but
                // only one result is kept.
                return _hostCertificates.GetOrAdd(sHostname, MakeHostCertificate);
            }
            catch (Exception ex)
            {
                Log.Error("Unable to make a certificate for " + sHostname, ex);
                // Failures are not cached, so the next request for the host tries again.
                return null;
            }
        }

        public static X509Certificate2 ConvertBCCertToDotNetCert(X509Certificate certificate)
        {
            // Only the public certificate; the result has no private key.
            return new X509Certificate2(certificate.GetEncoded());
        }

        private X509Certificate2 MakeHostCertificate(string host)
        {
            AsymmetricCipherKeyPair keys;
            lock (_lock)
            {
                // Made once, under the lock, and used for every host, so RSA key generation
                // happens only once.
                keys = _hostKeys ?? (_hostKeys = NewKeyPair());
            }
            IPAddress address;
            // IP literals go in as iPAddress names and everything else as DNS names, because
            // clients match each host against the matching kind.
            var altName = IPAddress.TryParse(host, out address)
                ? new GeneralName(GeneralName.IPAddress, host)
                : new GeneralName(GeneralName.DnsName, host);
            // Signed by the root, valid for two years.
            var generator = NewGenerator(_rootCert.SubjectDN, Name(host), keys.Public, 2);
            generator.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(false));
            generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.KeyEncipherment));
            // Non-critical, and limited to server authentication.
            generator.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.id_kp_serverAuth));
            generator.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(altName));
            var certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", _rootKey, Random));

            // Through PKCS#12, so that the .NET certificate carries its private key (the proxy's TLS server side).
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry(host, new AsymmetricKeyEntry(keys.Private),
                new[] { new X509CertificateEntry(certificate), new X509CertificateEntry(_rootCert) });
            // A single-use password: the PKCS#12 data exists only in memory for this one
            // conversion.
            var password = Guid.NewGuid().ToString();
            using (var stream = new MemoryStream())
            {
                store.Save(stream, password.ToCharArray(), Random);
                return new X509Certificate2(stream.ToArray(), password, X509KeyStorageFlags.Exportable);
            }
        }

        private X509Name Name(string commonName)
        {
            return new X509Name("CN=" + commonName + ", O=" + _authorityInfo.CertO + ", OU=" + _authorityInfo.CertOU);
        }

        private static X509V3CertificateGenerator NewGenerator(X509Name issuer, X509Name subject, AsymmetricKeyParameter publicKey, int years)
        {
            var generator = new X509V3CertificateGenerator();
            // A random serial between 1 and long.MaxValue, so two certificates from the same root
            // are unlikely to share one.
            generator.SetSerialNumber(BigIntegers.CreateRandomInRange(BigInteger.One, BigInteger.ValueOf(long.MaxValue), Random));
            generator.SetIssuerDN(issuer);
            generator.SetSubjectDN(subject);
            // Backdated by a day, so that a client whose clock is a little behind still accepts
            // the certificate.
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(years));
            generator.SetPublicKey(publicKey);
            return generator;
        }

        private static AsymmetricCipherKeyPair NewKeyPair()
        {
            var generator = new RsaKeyPairGenerator();
            // 2048-bit RSA, for the root as well as the host key pair.
            generator.Init(new KeyGenerationParameters(Random, 2048));
            return generator.GenerateKeyPair();
        }
    }
}
