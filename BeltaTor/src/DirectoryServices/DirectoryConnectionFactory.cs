/*
 * Resolves a directory's ConnectionType string to the registered provider, schema serializer and
 * validator. It then uses them to open connections, create default directory records, and build
 * default user or group queries from the stored schema. The three injected collections are
 * searched independently. Opening a connection or building a query needs both a provider and a
 * serializer for the type, while validation needs a validator. Identifiers are compared with
 * ordinal, case-sensitive equality.
 */
namespace BeltaTor.DirectoryServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BeltaTor.Localization;
    using BeltaTor.Model;

    public class DirectoryConnectionFactory : IDirectoryConnectionFactory
    {
        /// <summary>
        /// Each element's Identifier has to be unique, because the lookups use Single, which throws
        /// InvalidOperationException when two elements share an identifier.
        /// </summary>
        private readonly IEnumerable<DirectoryConnectionProvider> directoryConnectionProviders;
        private readonly IEnumerable<IDirectorySchemaSerializer> directorySchemaSerializers;
        private readonly IEnumerable<IDirectoryValidator> directoryValidators;

        public DirectoryConnectionFactory(IEnumerable<DirectoryConnectionProvider> directoryConnectionProviders, IEnumerable<IDirectorySchemaSerializer> directorySchemaSerializers, IEnumerable<IDirectoryValidator> directoryValidators)
        {
            this.directoryConnectionProviders = directoryConnectionProviders;
            this.directorySchemaSerializers = directorySchemaSerializers;
            this.directoryValidators = directoryValidators;
        }

        /// <summary>
        /// Providers are exposed directly as metadata, so the listed types are exactly the
        /// registered providers.
        /// </summary>
        public IEnumerable<IDirectoryConnectionMetadata> AvailableConnectionTypes
        {
            get
            {
                return this.directoryConnectionProviders;
            }
        }

        /// <summary>
        /// Checks run in order: null arguments, directory support disabled in configuration, then a
        /// missing Host. Only after these are the provider and serializer resolved, and either
        /// lookup can throw for an unknown type.
        /// </summary>
        public IDirectoryConnection CreateDirectoryConnection(IUserDirectory userDirectory, IIdentityConfiguration configuration)
        {
            if (userDirectory == null)
            {
                throw new ArgumentNullException("userDirectory");
            }
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            if (configuration.DirectorySupportStatus == DirectorySupportStatus.Disabled)
            {
                throw new IdentityOperationException(BeltaTor_Resources.DirectoryOpsDisabled);
            }

            if (string.IsNullOrEmpty(userDirectory.Host))
            {
                throw new IdentityOperationException(string.Format(BeltaTor_Resources.DirectoryConfigInvalid, userDirectory.Name));
            }

            // The provider is resolved before the serializer argument is evaluated, so a type
            // missing from both collections reports the provider error.
            return this.GetDirectoryConnectionProvider(userDirectory.ConnectionType).CreateDirectoryConnection(userDirectory, this.GetSchemaSerializer(userDirectory));
        }

        /// <summary>
        /// A null or whitespace type throws ArgumentOutOfRangeException, and a type no provider
        /// claims throws NotImplementedException. For example, "activedirectory" does not match the
        /// identifier "ActiveDirectory" and throws.
        /// </summary>
        private DirectoryConnectionProvider GetDirectoryConnectionProvider(string connectionType)
        {
            if (string.IsNullOrWhiteSpace(connectionType))
            {
                throw new ArgumentOutOfRangeException("connectionType", "Must not be null or empty");
            }
            else if (this.directoryConnectionProviders.All(p => p.Identifier != connectionType))
            {
                throw new NotImplementedException(string.Format("'{0}' is an unknown connection type. (need to register a new DirectoryConnectionProvider?)", connectionType));
            }

            return this.directoryConnectionProviders.Single(p => p.Identifier == connectionType);
        }

        public IDirectorySchemaSerializer GetSchemaSerializer(IUserDirectory userDirectory)
        {
            if (userDirectory == null)
            {
                throw new ArgumentNullException("userDirectory");
            }
            return this.GetSchemaSerializer(userDirectory.ConnectionType);
        }

        /// <summary>
        /// Applies the same null, unknown and duplicate rules as the provider lookup, but against
        /// the serializer collection.
        /// </summary>
        private IDirectorySchemaSerializer GetSchemaSerializer(string connectionType)
        {
            if (string.IsNullOrWhiteSpace(connectionType))
            {
                throw new ArgumentOutOfRangeException("connectionType", "Must not be null or empty");
            }
            else if (this.directorySchemaSerializers.All(p => p.Identifier != connectionType))
            {
                throw new NotImplementedException(string.Format("'{0}' is an unknown connection type. (need to register a new DirectoryConnectionProvider?)", connectionType));
            }

            return this.directorySchemaSerializers.Single(p => p.Identifier == connectionType);
        }

        /// <summary>
        /// Repeats the provider checks inline instead of calling GetDirectoryConnectionProvider. It
        /// then asks the matching provider to fill a new directory record using the serializer
        /// registered under the same type.
        /// </summary>
        public IUserDirectory CreatDefaultUserDirectory(string connectionType)
        {
            if (string.IsNullOrWhiteSpace(connectionType))
            {
                throw new ArgumentOutOfRangeException("connectionType", "Must not be null or empty");
            }
            else if (this.directoryConnectionProviders.All(p => p.Identifier != connectionType))
            {
                throw new NotImplementedException("'" + connectionType + "' is an unknown connection type. (need to register a new DirectoryConnectionProvider?)");
            }

            return this.directoryConnectionProviders.Single(p => p.Identifier == connectionType).CreateDefaultUserDirectory(this.GetSchemaSerializer(connectionType));
        }

        /// <summary>
        /// Rebuilds the schema from what is stored on the directory, so edited field mappings are
        /// reflected in the returned query.
        /// </summary>
        public DirectoryQuery CreateDefaultUserQuery(IUserDirectory userDirectory)
        {
            if (userDirectory == null)
            {
                throw new ArgumentNullException("userDirectory");
            }

            // The serializer is resolved before the provider here, the reverse of
            // CreateDirectoryConnection, so an unknown type reports the serializer error first.
            var schema = this.GetSchemaSerializer(userDirectory).DeserializeFrom(userDirectory);

            var directoryQuery = this.GetDirectoryConnectionProvider(userDirectory.ConnectionType).CreateDirectoryQuery();

            directoryQuery.InitializeUserQuery(schema);

            return directoryQuery;
        }

        /// <summary>
        /// Same steps as CreateDefaultUserQuery, except that the new query is initialized as a
        /// group query.
        /// </summary>
        public DirectoryQuery CreateDefaultGroupQuery(IUserDirectory userDirectory)
        {
            if (userDirectory == null)
            {
                throw new ArgumentNullException("userDirectory");
            }

            var schema = this.GetSchemaSerializer(userDirectory).DeserializeFrom(userDirectory);

            var directoryQuery = this.GetDirectoryConnectionProvider(userDirectory.ConnectionType).CreateDirectoryQuery();

            directoryQuery.InitializeGroupQuery(schema);

            return directoryQuery;
        }

        /// <summary>
        /// Validators are matched by the same ConnectionType string as providers and serializers.
        /// </summary>
        public IDirectoryValidator GetDirectoryValidator(IUserDirectory userDirectory)
        {
            if (userDirectory == null)
            {
                throw new ArgumentNullException("userDirectory");
            }

            return this.GetDirectoryValidator(userDirectory.ConnectionType);
        }

        /// <summary>
        /// Applies the same null, unknown and duplicate rules as the provider lookup, but against
        /// the validator collection.
        /// </summary>
        private IDirectoryValidator GetDirectoryValidator(string connectionType)
        {
            if (string.IsNullOrWhiteSpace(connectionType))
            {
                throw new ArgumentOutOfRangeException("connectionType", "Must not be null or empty");
            }
            else if (this.directoryValidators.All(p => p.Identifier != connectionType))
            {
                throw new NotImplementedException(string.Format("'{0}' is an unknown connection type. (need to register a new IDirectoryValidator?)", connectionType));
            }

            return this.directoryValidators.Single(p => p.Identifier == connectionType);
        }
    }
}
