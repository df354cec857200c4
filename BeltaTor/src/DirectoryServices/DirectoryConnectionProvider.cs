/*
 * Abstract factory for one directory connection type: each provider supplies an identifier, a
 * display name, a connection, default directory settings and a query object. The Injectable
 * attribute marks the type for multiple registrations, and the generic subclass builds its query
 * through TQuery's parameterless constructor.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
	[Injectable(InjectableCardinality.Multiple)]
	public abstract class DirectoryConnectionProvider : IDirectoryConnectionMetadata
	{
		public abstract string Identifier { get; }
		public abstract string Name { get; }
		protected internal abstract IDirectoryConnection CreateDirectoryConnection(IUserDirectory userDirectory, IDirectorySchemaSerializer getSchemaSerializer);
		protected internal abstract IUserDirectory CreateDefaultUserDirectory(IDirectorySchemaSerializer directorySchemaSerializer);
		protected internal abstract DirectoryQuery CreateDirectoryQuery();
	}

	public abstract class DirectoryConnectionProvider<TQuery> : DirectoryConnectionProvider
		where TQuery : DirectoryQuery, new()
	{
		protected internal override DirectoryQuery CreateDirectoryQuery()
		{
			return new TQuery();
		}
	}
}
