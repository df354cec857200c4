/*
 * Supplies the root common name plus organization and organizational unit strings for
 * certificates.
 */
namespace BelriZo.Proxy.Certificates
{
	public interface ICertificateAuthorityInfo
	{
		string RootCN { get; }
		string CertO { get; }
		string CertOU { get; }
	}
}
