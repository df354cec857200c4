/*
 * The full writer for the five identity entities. It adds to the base writer's create, update and
 * delete calls, for each entity kind: create with a given id, forms that flush straight away,
 * save, merge, delete by id, and table locks. Every entity kind gets the same twelve members, so a
 * change to one kind should be repeated for the others. Because it also extends
 * IIdentityModelReader, one writer object can both read and change data.
 */
using System;
using MelveTec;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace BeltaTor.Model
{
    [Injectable(InjectableCardinality.Multiple)]
    public interface IIdentityModelWriter : IWriter, IIdentityModelWriterBase, IWriterBase, IIdentityModelReader, IReader, IIdentityModelReaderBase, IReaderBase, IDisposable
    {
        /// <summary>
        /// Creates the entity under the given Guid, rather than one chosen on create.
        /// </summary>
        void Create(IUser entity, Guid id);
        /// <summary>
        /// Each AndFlush form pairs the operation with a flush of pending changes, so they are sent
        /// to the database within the call.
        /// </summary>
        void CreateAndFlush(IUser entity);
        void CreateAndFlush(IUser entity, Guid id);
        void UpdateAndFlush(IUser entity);
        /// <summary>
        /// Save sits apart from Create and Update and takes no id.
        /// </summary>
        void Save(IUser entity);
        void SaveAndFlush(IUser entity);
        /// <summary>
        /// Returns the merged entity instead of void, so code carries on with the returned
        /// reference.
        /// </summary>
        IUser Merge(IUser entity);
        IUser MergeAndFlush(IUser entity);
        void DeleteAndFlush(IUser entity);
        /// <summary>
        /// Deletes by Guid, so the caller does not need to load the entity first.
        /// </summary>
        void DeleteUserByIdAndFlush(Guid id);
        void LockUserTable();
        /// <summary>
        /// The parameterless overload uses a default lock level; this one lets the caller choose
        /// the TableLockLevel.
        /// </summary>
        void LockUserTable(TableLockLevel lockLevel);

        void Create(IRole entity, Guid id);
        void CreateAndFlush(IRole entity);
        void CreateAndFlush(IRole entity, Guid id);
        void UpdateAndFlush(IRole entity);
        void Save(IRole entity);
        void SaveAndFlush(IRole entity);
        IRole Merge(IRole entity);
        IRole MergeAndFlush(IRole entity);
        void DeleteAndFlush(IRole entity);
        void DeleteRoleByIdAndFlush(Guid id);
        void LockRoleTable();
        void LockRoleTable(TableLockLevel lockLevel);

        void Create(IUserPolicy entity, Guid id);
        void CreateAndFlush(IUserPolicy entity);
        void CreateAndFlush(IUserPolicy entity, Guid id);
        void UpdateAndFlush(IUserPolicy entity);
        void Save(IUserPolicy entity);
        void SaveAndFlush(IUserPolicy entity);
        IUserPolicy Merge(IUserPolicy entity);
        IUserPolicy MergeAndFlush(IUserPolicy entity);
        void DeleteAndFlush(IUserPolicy entity);
        void DeleteUserPolicyByIdAndFlush(Guid id);
        void LockUserPolicyTable();
        void LockUserPolicyTable(TableLockLevel lockLevel);

        void Create(IUserOptions entity, Guid id);
        void CreateAndFlush(IUserOptions entity);
        void CreateAndFlush(IUserOptions entity, Guid id);
        void UpdateAndFlush(IUserOptions entity);
        void Save(IUserOptions entity);
        void SaveAndFlush(IUserOptions entity);
        IUserOptions Merge(IUserOptions entity);
        IUserOptions MergeAndFlush(IUserOptions entity);
        void DeleteAndFlush(IUserOptions entity);
        void DeleteUserOptionsByIdAndFlush(Guid id);
        void LockUserOptionsTable();
        void LockUserOptionsTable(TableLockLevel lockLevel);

        void Create(IUserDirectory entity, Guid id);
        void CreateAndFlush(IUserDirectory entity);
        void CreateAndFlush(IUserDirectory entity, Guid id);
        void UpdateAndFlush(IUserDirectory entity);
        void Save(IUserDirectory entity);
        void SaveAndFlush(IUserDirectory entity);
        IUserDirectory Merge(IUserDirectory entity);
        IUserDirectory MergeAndFlush(IUserDirectory entity);
        void DeleteAndFlush(IUserDirectory entity);
        void DeleteUserDirectoryByIdAndFlush(Guid id);
        void LockUserDirectoryTable();
        void LockUserDirectoryTable(TableLockLevel lockLevel);
    }
}
