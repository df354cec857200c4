using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.Protocols;

namespace BeltaTor.DirectoryServices.Ldap
{
	/// <summary>
	/// Provides a default (empty) implementation of <see cref="VerifyServerCertificateCallback"/>.
	/// </summary>
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	public class DefaultVerifyServerCertificateCallbackProvider : ILdapVerifyServerCertificateCallbackProvider
	{
		/// <summary>
		/// Gets a callback to use to verify server certificates when TLS/SSL is used.
		/// </summary>
		/// <returns>Null.</returns>
		public virtual VerifyServerCertificateCallback CustomVerifyServerCertificateCallback()
		{
			// Null leaves certificate checking to the LDAP library's default behaviour; override
			// this to supply a custom callback.
			return null;
		}
	}
}
