/*
 * Validator for generic LDAP directories: it applies every base rule unchanged and is identified
 * by the DefaultLdap connection type identifier.
 */
using System.Diagnostics.CodeAnalysis;

namespace BeltaTor.DirectoryServices.Ldap
{
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	public class LdapDirectoryValidator : LdapDirectoryValidatorBase
	{
		public LdapDirectoryValidator(IDirectorySchemaSerializer directorySchemaSerializer)
			: base(directorySchemaSerializer)
		{
		}

		public override string Identifier
		{
			get { return LdapDirectoryConnectionProvider.ConnectionTypeIdentifier; }
		}
	}
}
