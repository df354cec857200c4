/*
 * A reader that can also return proxies for each identity entity by id.
 */
using System;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace BeltaTor.Model
{
    [Injectable(InjectableCardinality.Multiple)]
    public interface IIdentityModelReader : IReader, IIdentityModelReaderBase, IReaderBase, IDisposable
    {
        /// <summary>
        /// Returns a proxy by id and does not run a query first.
        /// </summary>
        IUser UserProxy(Guid id);
        IRole RoleProxy(Guid id);
        IUserPolicy UserPolicyProxy(Guid id);
        IUserOptions UserOptionsProxy(Guid id);
        IUserDirectory UserDirectoryProxy(Guid id);
    }
}
