/*
 * Single registered initializer that receives a DataRepository to run identity setup.
 */
using MelveTec;
using Pleasant.DependencyInjection;
using BeltaTor.Context;
using BeltaTor.Model;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.OnlyOne)]
    public interface IIdentityInitializer
    {
        void Initialize(DataRepository repo);
    }
}
