/*
 * Basic create, update and delete calls for each of the five identity entities, with a delete by
 * id for each, on top of read access.
 */
using System;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace BeltaTor.Model
{
    [Injectable(InjectableCardinality.Multiple)]
    public interface IIdentityModelWriterBase : IWriterBase, IReader, IIdentityModelReaderBase, IReaderBase, IDisposable
    {
        void Create(IUser entity);
        void Update(IUser entity);
        void Delete(IUser entity);
        /// <summary>
        /// Takes a Guid, so the record can be deleted without loading it.
        /// </summary>
        void DeleteUserById(Guid id);

        void Create(IRole entity);
        void Update(IRole entity);
        void Delete(IRole entity);
        void DeleteRoleById(Guid id);

        void Create(IUserPolicy entity);
        void Update(IUserPolicy entity);
        void Delete(IUserPolicy entity);
        void DeleteUserPolicyById(Guid id);

        void Create(IUserOptions entity);
        void Update(IUserOptions entity);
        void Delete(IUserOptions entity);
        void DeleteUserOptionsById(Guid id);

        void Create(IUserDirectory entity);
        void Update(IUserDirectory entity);
        void Delete(IUserDirectory entity);
        void DeleteUserDirectoryById(Guid id);
    }
}
