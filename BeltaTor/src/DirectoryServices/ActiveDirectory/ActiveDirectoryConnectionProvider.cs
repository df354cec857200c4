/*
 * Registers Active Directory as a connection type. Its Identifier is the key the factory matches
 * against a directory's ConnectionType, and it creates ActiveDirectoryConnection instances that
 * share the certificate callback provider given at construction. It also builds new directory
 * records preset with AD defaults.
 */
namespace BeltaTor.DirectoryServices.ActiveDirectory
{
    using BeltaTor.DirectoryServices.Ldap;
    using BeltaTor.Localization;
    using BeltaTor.Model;
    using SelviTia.Support;

    public class ActiveDirectoryConnectionProvider : DirectoryConnectionProvider<ActiveDirectoryQuery>
    {
        public const string ConnectionTypeIdentifier = "ActiveDirectory";

        protected readonly ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider;

        public ActiveDirectoryConnectionProvider(ILdapVerifyServerCertificateCallbackProvider verifyServerCertificateCallbackProvider)
        {
            this.verifyServerCertificateCallbackProvider = verifyServerCertificateCallbackProvider;
        }

        /// <summary>
        /// Must stay equal to the ConnectionType written in CreateDefaultUserDirectory, or
        /// directories created here could not be resolved back to this provider.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return ConnectionTypeIdentifier;
            }
        }

        public override string Name
        {
            get
            {
                return BeltaTor_Resources.DirectoryTypeNameAD;
            }
        }

        protected internal override IDirectoryConnection CreateDirectoryConnection(IUserDirectory userDirectory, IDirectorySchemaSerializer directorySchemaSerializer)
        {
            return new ActiveDirectoryConnection(userDirectory, directorySchemaSerializer, verifyServerCertificateCallbackProvider);
        }

        protected internal override IUserDirectory CreateDefaultUserDirectory(IDirectorySchemaSerializer directorySchemaSerializer)
        {
            var userDirectory = EntityFactory.Create<IUserDirectory>();

            // Defaults to plain LDAP on port 389 with Negotiate, so AssignLdapConnectionAuth turns
            // on sealing for this unencrypted channel.
            userDirectory.Port = 389;
            userDirectory.UseSSL = false;
            userDirectory.AuthType = DirectoryAuthType.Negotiate;
            userDirectory.SyncFields = DirectorySyncStatus.Automatic;
            userDirectory.SyncGroups = DirectorySyncStatus.Automatic;
            userDirectory.ConnectionType = ConnectionTypeIdentifier;

            // Stores a fresh ActiveDirectorySchema in the entity, so later DeserializeFrom calls
            // start from the AD attribute names.
            directorySchemaSerializer.SerializeTo(userDirectory, new ActiveDirectorySchema());

            return userDirectory;
        }
    }
}
