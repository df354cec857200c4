/*
 * One session hands out readers and writers, each with an optional isolation level.
 */
using System;
using System.Data;
using Pleasant.DependencyInjection;

namespace BeltaTor.Model
{
    [Injectable(InjectableCardinality.Multiple)]
    public interface IIdentityModelSession : IDisposable
    {
        IIdentityModelReader CreateReader();
        /// <summary>
        /// The isolation level is a System.Data IsolationLevel.
        /// </summary>
        IIdentityModelReader CreateReader(IsolationLevel isolationLevel);
        IIdentityModelWriter CreateWriter();
        IIdentityModelWriter CreateWriter(IsolationLevel isolationLevel);
    }
}
