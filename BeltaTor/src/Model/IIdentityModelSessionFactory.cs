/*
 * The single factory for identity data access: it opens sessions, or hands out readers and writers
 * directly. Each reader and writer, stateful or stateless, can take an isolation level.
 */
using System;
using System.Data;
using Pleasant.DependencyInjection;

namespace BeltaTor.Model
{
    [Injectable(InjectableCardinality.Single)]
    public interface IIdentityModelSessionFactory : IDisposable
    {
        IIdentityModelSession CreateSession();
        IIdentityModelReader CreateReader();
        IIdentityModelReader CreateReader(IsolationLevel isolationLevel);
        IIdentityModelWriter CreateWriter();
        IIdentityModelWriter CreateWriter(IsolationLevel isolationLevel);
        /// <summary>
        /// Stateless readers and writers are offered beside the normal ones; the choice between
        /// them is left to the caller.
        /// </summary>
        IIdentityModelStatelessReader CreateStatelessReader();
        IIdentityModelStatelessReader CreateStatelessReader(IsolationLevel isolationLevel);
        IIdentityModelStatelessWriter CreateStatelessWriter();
        IIdentityModelStatelessWriter CreateStatelessWriter(IsolationLevel isolationLevel);
    }
}
