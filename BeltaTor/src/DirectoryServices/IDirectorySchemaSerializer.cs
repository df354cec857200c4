/*
 * Converts between a stored directory record and its DirectorySchema, in both directions; the
 * Identifier string tells serializers apart.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
    [Injectable(InjectableCardinality.Keyed)]
    public interface IDirectorySchemaSerializer
    {
        string Identifier { get; }
        DirectorySchema DeserializeFrom(IUserDirectory userDirectory);
        void SerializeTo(IUserDirectory userDirectory, DirectorySchema directorySchema);
    }
}
