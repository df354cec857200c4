/*
 * Repository registration callback that BelriZoDatabase.Initialize receives along with its
 * connection information.
 */
using Pleasant.DependencyInjection;
using MelveTec;

namespace BelriZo.Web
{
    [Injectable( InjectableCardinality.None )]
    public interface IBelriZoTypedRepositoryRegistrator
    {
        void Register( ConnectionInfo connectionInfo );
    }
}
