/*
 * Stores the root certificate and its key as BouncyCastle objects, and also loads it as a .NET
 * X509Certificate2; the alias makes X509Certificate mean the BouncyCastle type.
 */
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace BelriZo.Proxy.Certificates
{
	public interface IRootCertificateStore
	{
		bool LoadRootCertificate(out X509Certificate rootCert, out AsymmetricKeyParameter rootKey);
		X509Certificate2 LoadAsDotNetCertificate();
		void SaveRootCertificate(X509Certificate rootCert, AsymmetricKeyParameter rootKey);
	}
}
