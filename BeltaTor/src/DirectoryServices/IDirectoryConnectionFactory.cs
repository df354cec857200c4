/*
 * Creates directory connections for a stored directory record, and hands out the matching
 * defaults, queries, schema serializer and validator for that record.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
    [Injectable(InjectableCardinality.Single)]
    public interface IDirectoryConnectionFactory
    {
        /// <summary>
        /// Metadata entries describe each connection type that can be chosen.
        /// </summary>
        IEnumerable<IDirectoryConnectionMetadata> AvailableConnectionTypes { get; }
        IDirectoryConnection CreateDirectoryConnection(IUserDirectory userDirectory, IIdentityConfiguration configuration);
        /// <summary>
        /// Builds a new directory record preset for the named connection type.
        /// </summary>
        IUserDirectory CreatDefaultUserDirectory(string connectionType);
        DirectoryQuery CreateDefaultUserQuery(IUserDirectory userDirectory);
        DirectoryQuery CreateDefaultGroupQuery(IUserDirectory userDirectory);
        IDirectorySchemaSerializer GetSchemaSerializer(IUserDirectory userDirectory);
        IDirectoryValidator GetDirectoryValidator(IUserDirectory userDirectory);
    }
}
