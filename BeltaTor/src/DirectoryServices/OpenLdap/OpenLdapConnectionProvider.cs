/*
 * Registers the OpenLdap directory type: it names the type, builds LDAP connections using the
 * OpenLdap schema and the injected certificate check, and creates a starter directory
 * configuration. CreateDefaultUserDirectory fills in connection defaults and serializes a fresh
 * OpenLdapSchema into the entity, so the stored schema matches the schema type the connection is
 * built with.
 */
using SelviTia.Support;
using BeltaTor.DirectoryServices.Ldap;
using BeltaTor.Localization;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices.OpenLdap
{
    public class OpenLdapConnectionProvider : DirectoryConnectionProvider<LdapQuery>
    {
        /// <summary>
        /// Stored as ConnectionType on directories created here; the validator returns the same
        /// string as its Identifier.
        /// </summary>
        public const string ConnectionTypeIdentifier = "OpenLdap";
        /// <summary>
        /// Passed unchanged to every connection this provider creates.
        /// </summary>
        protected readonly ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider;

        public OpenLdapConnectionProvider(ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider)
        {
            this.verifyServerCertificateCallbackProvider = verifyServerCertificateCallbackProvider;
        }

        public override string Identifier => ConnectionTypeIdentifier;

        public override string Name => BeltaTor_Resources.DirectoryTypeNameOpenLdap;

        protected internal override IDirectoryConnection CreateDirectoryConnection(IUserDirectory userDirectory, IDirectorySchemaSerializer directorySchemaSerializer)
        {
            // The schema type argument fixes which field mappings the connection uses.
            return new LdapDirectoryConnection<OpenLdapSchema>(userDirectory, directorySchemaSerializer, verifyServerCertificateCallbackProvider);
        }

        protected internal override IUserDirectory CreateDefaultUserDirectory(IDirectorySchemaSerializer directorySchemaSerializer)
        {
            IUserDirectory userDirectory = EntityFactory.Create<IUserDirectory>();

            // 636 is the standard LDAPS port, matching UseSSL set on the next line.
            userDirectory.Port = 636;
            userDirectory.UseSSL = true;
            userDirectory.AuthType = DirectoryAuthType.Basic;
            userDirectory.SyncFields = DirectorySyncStatus.Automatic;
            userDirectory.SyncGroups = DirectorySyncStatus.Automatic;
            userDirectory.ConnectionType = ConnectionTypeIdentifier;
            // The schema is written into the entity before it is returned, so callers get a
            // directory that already carries its mappings.
            directorySchemaSerializer.SerializeTo(userDirectory, new OpenLdapSchema());

            return userDirectory;
        }
    }
}
