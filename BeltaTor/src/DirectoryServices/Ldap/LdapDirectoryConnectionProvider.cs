/*
 * Provider for generic LDAP directories. It creates connections typed on LdapSchema that share the
 * injected certificate-callback provider, and builds LdapQuery objects through the generic base.
 * It also supplies defaults for new directories: port 636 with SSL and Basic auth, automatic
 * syncing of fields and groups, and a serialized empty LdapSchema.
 */
using System.Diagnostics.CodeAnalysis;
using BeltaTor.Localization;
using SelviTia.Support;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices.Ldap
{
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	public class LdapDirectoryConnectionProvider : DirectoryConnectionProvider<LdapQuery>
	{
		/// <summary>
		/// LdapDirectoryValidator returns this same value as its Identifier, and it is stored as
		/// ConnectionType on default directories.
		/// </summary>
		public const string ConnectionTypeIdentifier = "DefaultLdap";

		protected readonly ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider;

		public LdapDirectoryConnectionProvider(ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider)
		{
			this.verifyServerCertificateCallbackProvider = verifyServerCertificateCallbackProvider;
		}

		public override string Identifier { get { return ConnectionTypeIdentifier; } }
		public override string Name { get { return BeltaTor_Resources.DirectoryTypeNameGenericLdap; } }

		protected internal override IDirectoryConnection CreateDirectoryConnection(IUserDirectory userDirectory, IDirectorySchemaSerializer directorySchemaSerializer)
		{
			return new LdapDirectoryConnection<LdapSchema>(userDirectory, directorySchemaSerializer, this.verifyServerCertificateCallbackProvider);
		}

		protected internal override IUserDirectory CreateDefaultUserDirectory(IDirectorySchemaSerializer directorySchemaSerializer)
		{
			IUserDirectory result = EntityFactory.Create<IUserDirectory>();
			result.Port = 636;
			result.UseSSL = true;
			result.AuthType = DirectoryAuthType.Basic;
			result.SyncFields = DirectorySyncStatus.Automatic;
			result.SyncGroups = DirectorySyncStatus.Automatic;
			result.ConnectionType = LdapDirectoryConnectionProvider.ConnectionTypeIdentifier;

			// The serializer passed in must accept LdapSchema; a JsonDirectorySchemaSerializer
			// built for an unrelated schema type throws ArgumentException here.
			directorySchemaSerializer.SerializeTo(result, new LdapSchema());
			return result;
		}
	}
}
