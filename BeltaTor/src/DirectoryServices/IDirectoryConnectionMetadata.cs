/*
 * Gives each connection type an Identifier string and a display Name.
 */
using Pleasant.DependencyInjection;

namespace BeltaTor.DirectoryServices
{
    [Injectable(InjectableCardinality.Multiple)]
    public interface IDirectoryConnectionMetadata
    {
        string Identifier { get; }
        string Name { get; }
    }
}
