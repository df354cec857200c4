/*
 * Implements the model reader and writer interface members for system logs, tags, user
 * preferences, version numbers, users, roles and user policies. Each non-audit member forwards to
 * generic calls on the _repo field, with the entity interface as the type argument. Every member
 * is an explicit interface implementation, so callers reach it only through an
 * IBelriZoModelReader, IBelriZoModelReaderBase, IBelriZoModelWriter or IBelriZoModelWriterBase
 * reference, never through the class type. Most entity types get the same set of members: query
 * roots, list, any, count and single lookups, creation of new instances, create, update, save,
 * merge and delete writes in plain and AndFlush forms, and table locks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NHibernate;
using NHibernate.Envers.Query;
using MelveTec;

namespace BelriZo.Business.Data
{
    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
    {
        /// <summary>
        /// Every audit member in this class throws NotImplementedException whatever its arguments,
        /// so a caller that needs revision history cannot use this writer at all. Only the entity
        /// types with audit members on IBelriZoModelReader (system logs, tags, version numbers) get
        /// these throwing stubs. Users, roles, user preferences and user policies have none here.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfSysLogs(bool entitiesOnly, bool includeDeleted)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// The throw comes before any _repo access, so a failed audit call leaves the repository as
        /// it was and ignores both arguments.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QuerySysLogsAtRevision(long revision, bool includeUnchanged)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// The writer-base create hands the entity to _repo.Create with no key, so the repository
        /// supplies the identifier. The IBelriZoModelWriter overload taking a Guid lets the caller
        /// fix the key instead.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.ISysLog entity) => _repo.Create(entity);

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.ISysLog entity) => _repo.Update(entity);

        /// <summary>
        /// This deletes an instance the caller already holds. DeleteSysLogById below covers the
        /// case where only the key is known.
        /// </summary>
        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.ISysLog entity) => _repo.Delete(entity);

        /// <summary>
        /// Deleting by id takes two steps: _repo.Single loads the system log for the key, and the
        /// loaded instance then goes to _repo.Delete. No null check sits between them, so what an
        /// unknown id does is up to _repo.Single. Unlike DeleteSysLogByIdAndFlush, no Flush call
        /// follows.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteSysLogById(System.Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.ISysLog>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// The caller chooses the key here, and both the entity and the Guid go unchanged to
        /// _repo.Create.
        /// </summary>
        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.ISysLog entity, Guid id) => _repo.Create(entity, id);

        /// <summary>
        /// This is the same as the plain create, but it calls _repo.CreateAndFlush, so the pending
        /// work is flushed as part of this call and not on a later flush.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.ISysLog entity) => _repo.CreateAndFlush(entity);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.ISysLog entity, Guid id) => _repo.CreateAndFlush(entity, id);

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.ISysLog entity) => _repo.UpdateAndFlush(entity);

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.ISysLog entity) => _repo.Save(entity);

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.ISysLog entity) => _repo.SaveAndFlush(entity);

        /// <summary>
        /// This returns the object that _repo.Merge gives back, not the argument, so callers should
        /// carry on with the returned reference.
        /// </summary>
        global::BelriZo.Business.Data.ISysLog IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.ISysLog entity) => _repo.Merge(entity);

        global::BelriZo.Business.Data.ISysLog IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.ISysLog entity) => _repo.MergeAndFlush(entity);

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.ISysLog entity) => _repo.DeleteAndFlush(entity);

        /// <summary>
        /// This loads with _repo.Single and removes with the non-flushing _repo.Delete, then calls
        /// _repo.Flush as a separate third step instead of calling _repo.DeleteAndFlush. As with
        /// the plain by-id delete, an unknown id is handled only by _repo.Single.
        /// </summary>
        void IBelriZoModelWriter.DeleteSysLogByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.ISysLog>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// With no level given, the lock is TableLockLevel.Write. Use the overload below to ask for
        /// any other level.
        /// </summary>
        void IBelriZoModelWriter.LockSysLogTable() => _repo.Lock<global::BelriZo.Business.Data.ISysLog>(TableLockLevel.Write);

        void IBelriZoModelWriter.LockSysLogTable(TableLockLevel lockLevel) => _repo.Lock<global::BelriZo.Business.Data.ISysLog>(lockLevel);

        /// <summary>
        /// This is an expression-bodied property, so each read calls _repo.Linq again. This class
        /// caches no query root, and every access starts a fresh IQueryable over tags.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.ITag> IBelriZoModelReaderBase.Tags => _repo.Linq<global::BelriZo.Business.Data.ITag>();

        /// <summary>
        /// This returns a new criteria query over tags from _repo on each call, for callers that
        /// build NHibernate ICriteria queries rather than LINQ.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.TagCriteriaQuery() => _repo.Criteria<global::BelriZo.Business.Data.ITag>();

        /// <summary>
        /// The result of _repo.List is wrapped in a ReadOnlyCollection. Callers cannot add or
        /// remove through it, but the list is not copied, and the tag objects are the same
        /// references the repository returned.
        /// </summary>
        IReadOnlyList<global::BelriZo.Business.Data.ITag> IBelriZoModelReaderBase.ListTags() => new ReadOnlyCollection<global::BelriZo.Business.Data.ITag>(_repo.List<global::BelriZo.Business.Data.ITag>());

        bool IBelriZoModelReaderBase.AnyTags() => _repo.Any<global::BelriZo.Business.Data.ITag>();

        /// <summary>
        /// The count is a long, as _repo.Count returns it, so large tables do not overflow an int.
        /// </summary>
        long IBelriZoModelReaderBase.CountTags() => _repo.Count<global::BelriZo.Business.Data.ITag>();

        /// <summary>
        /// This overload takes no key and asks _repo.Single for the one tag. What happens with zero
        /// or several tags is whatever _repo.Single does.
        /// </summary>
        global::BelriZo.Business.Data.ITag IBelriZoModelReaderBase.SingleTag() => _repo.Single<global::BelriZo.Business.Data.ITag>();

        /// <summary>
        /// This lookup never yields null. For example, if no tag has the given id, SingleOrDefault
        /// gives null and the ?? operator returns _repo.New&lt;ITag&gt;() instead. A caller that
        /// must tell "found" from "not found" should use SingleOrDefaultTag.
        /// </summary>
        global::BelriZo.Business.Data.ITag IBelriZoModelReaderBase.SingleTag(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.ITag>(id) ?? _repo.New<global::BelriZo.Business.Data.ITag>();

        /// <summary>
        /// This is the plain lookup: it returns null for a missing id, and the overload above
        /// builds on that.
        /// </summary>
        global::BelriZo.Business.Data.ITag IBelriZoModelReaderBase.SingleOrDefaultTag(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.ITag>(id);

        /// <summary>
        /// Instance creation goes through _repo.New, so the concrete type behind ITag is chosen by
        /// the repository and not here.
        /// </summary>
        global::BelriZo.Business.Data.ITag IBelriZoModelReaderBase.NewTag() => _repo.New<global::BelriZo.Business.Data.ITag>();

        /// <summary>
        /// This hands back whatever _repo.GetProxy produces for the id. No lookup or null fallback
        /// is done in this class.
        /// </summary>
        global::BelriZo.Business.Data.ITag IBelriZoModelReader.TagProxy(Guid id) => _repo.GetProxy<global::BelriZo.Business.Data.ITag>(id);

        /// <summary>
        /// This is not an iterator method, so the exception is raised when the method is called,
        /// not on the first enumeration of the result.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetTagRevisions(Guid id)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// The id and revision are never read, and no entity is loaded before the throw.
        /// </summary>
        global::BelriZo.Business.Data.ITag IBelriZoModelReader.SingleTagAtRevision(Guid id, long revision)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfTags(bool entitiesOnly, bool includeDeleted)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        IAuditQuery IBelriZoModelReader.QueryTagsAtRevision(long revision, bool includeUnchanged)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// The tag writers mirror the system-log ones: each takes the entity and passes it
        /// unchanged to the _repo method with the same name.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.ITag entity) => _repo.Create(entity);

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.ITag entity) => _repo.Update(entity);

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.ITag entity) => _repo.Delete(entity);

        /// <summary>
        /// This loads the tag through _repo.Single and then deletes the loaded instance. No flush
        /// follows, unlike DeleteTagByIdAndFlush.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteTagById(System.Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.ITag>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.ITag entity, Guid id) => _repo.Create(entity, id);

        /// <summary>
        /// Like the system-log form, this flushes as part of the call through _repo.CreateAndFlush.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.ITag entity) => _repo.CreateAndFlush(entity);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.ITag entity, Guid id) => _repo.CreateAndFlush(entity, id);

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.ITag entity) => _repo.UpdateAndFlush(entity);

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.ITag entity) => _repo.Save(entity);

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.ITag entity) => _repo.SaveAndFlush(entity);

        /// <summary>
        /// Callers should use the returned tag, since it comes from _repo.Merge and may not be the
        /// instance passed in.
        /// </summary>
        global::BelriZo.Business.Data.ITag IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.ITag entity) => _repo.Merge(entity);

        global::BelriZo.Business.Data.ITag IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.ITag entity) => _repo.MergeAndFlush(entity);

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.ITag entity) => _repo.DeleteAndFlush(entity);

        /// <summary>
        /// This runs in three steps: load, delete without flush, then a separate _repo.Flush.
        /// </summary>
        void IBelriZoModelWriter.DeleteTagByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.ITag>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// The tag table lock defaults to TableLockLevel.Write when no level is passed.
        /// </summary>
        void IBelriZoModelWriter.LockTagTable() => _repo.Lock<global::BelriZo.Business.Data.ITag>(TableLockLevel.Write);

        void IBelriZoModelWriter.LockTagTable(TableLockLevel lockLevel) => _repo.Lock<global::BelriZo.Business.Data.ITag>(lockLevel);

        /// <summary>
        /// Each read calls _repo.Linq anew, so every access returns a fresh query root over user
        /// preferences.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IUserPreferences> IBelriZoModelReaderBase.UserPreferences => _repo.Linq<global::BelriZo.Business.Data.IUserPreferences>();

        ICriteria IBelriZoModelReaderBase.UserPreferencesCriteriaQuery() => _repo.Criteria<global::BelriZo.Business.Data.IUserPreferences>();

        /// <summary>
        /// The user-preference list is wrapped, not copied: the read-only view blocks changes to
        /// membership but holds the same references _repo.List returned.
        /// </summary>
        IReadOnlyList<global::BelriZo.Business.Data.IUserPreferences> IBelriZoModelReaderBase.ListUserPreferences() => new ReadOnlyCollection<global::BelriZo.Business.Data.IUserPreferences>(_repo.List<global::BelriZo.Business.Data.IUserPreferences>());

        bool IBelriZoModelReaderBase.AnyUserPreferences() => _repo.Any<global::BelriZo.Business.Data.IUserPreferences>();

        long IBelriZoModelReaderBase.CountUserPreferences() => _repo.Count<global::BelriZo.Business.Data.IUserPreferences>();

        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReaderBase.SingleUserPreferences() => _repo.Single<global::BelriZo.Business.Data.IUserPreferences>();

        /// <summary>
        /// A missing id gives a new instance from _repo.New&lt;IUserPreferences&gt;() rather than
        /// null. Only SingleOrDefaultUserPreferences shows absence as null.
        /// </summary>
        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReaderBase.SingleUserPreferences(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IUserPreferences>(id) ?? _repo.New<global::BelriZo.Business.Data.IUserPreferences>();

        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReaderBase.SingleOrDefaultUserPreferences(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IUserPreferences>(id);

        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReaderBase.NewUserPreferences() => _repo.New<global::BelriZo.Business.Data.IUserPreferences>();

        /// <summary>
        /// The proxy comes straight from _repo.GetProxy for the given id.
        /// </summary>
        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelReader.UserPreferencesProxy(Guid id) => _repo.GetProxy<global::BelriZo.Business.Data.IUserPreferences>(id);

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.Create(entity);

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.Update(entity);

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.Delete(entity);

        /// <summary>
        /// This looks up the preferences with _repo.Single, then deletes them. The deletion is not
        /// flushed here.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteUserPreferencesById(System.Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.IUserPreferences>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IUserPreferences entity, Guid id) => _repo.Create(entity, id);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.CreateAndFlush(entity);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUserPreferences entity, Guid id) => _repo.CreateAndFlush(entity, id);

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.UpdateAndFlush(entity);

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.Save(entity);

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.SaveAndFlush(entity);

        /// <summary>
        /// This returns the merged instance from _repo.Merge, which callers should keep instead of
        /// the argument.
        /// </summary>
        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.Merge(entity);

        global::BelriZo.Business.Data.IUserPreferences IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.MergeAndFlush(entity);

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IUserPreferences entity) => _repo.DeleteAndFlush(entity);

        /// <summary>
        /// Load, non-flushing delete and an explicit _repo.Flush run in that order.
        /// </summary>
        void IBelriZoModelWriter.DeleteUserPreferencesByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.IUserPreferences>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// The parameterless overload locks the user-preferences table at TableLockLevel.Write.
        /// </summary>
        void IBelriZoModelWriter.LockUserPreferencesTable() => _repo.Lock<global::BelriZo.Business.Data.IUserPreferences>(TableLockLevel.Write);

        void IBelriZoModelWriter.LockUserPreferencesTable(TableLockLevel lockLevel) => _repo.Lock<global::BelriZo.Business.Data.IUserPreferences>(lockLevel);

        /// <summary>
        /// This is re-evaluated on each read, so every access calls _repo.Linq and starts a new
        /// query over version numbers.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IVersionNumber> IBelriZoModelReaderBase.VersionNumbers => _repo.Linq<global::BelriZo.Business.Data.IVersionNumber>();

        ICriteria IBelriZoModelReaderBase.VersionNumberCriteriaQuery() => _repo.Criteria<global::BelriZo.Business.Data.IVersionNumber>();

        /// <summary>
        /// The read-only view shares the list from _repo.List; the elements are not copied.
        /// </summary>
        IReadOnlyList<global::BelriZo.Business.Data.IVersionNumber> IBelriZoModelReaderBase.ListVersionNumbers() => new ReadOnlyCollection<global::BelriZo.Business.Data.IVersionNumber>(_repo.List<global::BelriZo.Business.Data.IVersionNumber>());

        bool IBelriZoModelReaderBase.AnyVersionNumbers() => _repo.Any<global::BelriZo.Business.Data.IVersionNumber>();

        long IBelriZoModelReaderBase.CountVersionNumbers() => _repo.Count<global::BelriZo.Business.Data.IVersionNumber>();

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReaderBase.SingleVersionNumber() => _repo.Single<global::BelriZo.Business.Data.IVersionNumber>();

        /// <summary>
        /// This never returns null. For example, if the key matches no version number, the null
        /// from SingleOrDefault falls through to _repo.New&lt;IVersionNumber&gt;(), so the caller
        /// gets a fresh instance.
        /// </summary>
        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReaderBase.SingleVersionNumber(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IVersionNumber>(id) ?? _repo.New<global::BelriZo.Business.Data.IVersionNumber>();

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReaderBase.SingleOrDefaultVersionNumber(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IVersionNumber>(id);

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReaderBase.NewVersionNumber() => _repo.New<global::BelriZo.Business.Data.IVersionNumber>();

        /// <summary>
        /// The proxy is produced by _repo.GetProxy; this member adds no existence check.
        /// </summary>
        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReader.VersionNumberProxy(Guid id) => _repo.GetProxy<global::BelriZo.Business.Data.IVersionNumber>(id);

        /// <summary>
        /// The throw happens at call time, not on the first enumeration, because this is an
        /// expression body and not an iterator.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetVersionNumberRevisions(Guid id)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelReader.SingleVersionNumberAtRevision(Guid id, long revision)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        /// <summary>
        /// Both flags are ignored; the query is never built and the call always throws.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfVersionNumbers(bool entitiesOnly, bool includeDeleted)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        IAuditQuery IBelriZoModelReader.QueryVersionNumbersAtRevision(long revision, bool includeUnchanged)
            => throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.Create(entity);

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.Update(entity);

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.Delete(entity);

        /// <summary>
        /// This loads with _repo.Single, then calls _repo.Delete on the loaded version number.
        /// There is no flush at this point.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteVersionNumberById(System.Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.IVersionNumber>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IVersionNumber entity, Guid id) => _repo.Create(entity, id);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.CreateAndFlush(entity);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IVersionNumber entity, Guid id) => _repo.CreateAndFlush(entity, id);

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.UpdateAndFlush(entity);

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.Save(entity);

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.SaveAndFlush(entity);

        /// <summary>
        /// The merged result from _repo.Merge is what callers should continue with.
        /// </summary>
        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.Merge(entity);

        global::BelriZo.Business.Data.IVersionNumber IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.MergeAndFlush(entity);

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IVersionNumber entity) => _repo.DeleteAndFlush(entity);

        /// <summary>
        /// Unlike DeleteVersionNumberById, this ends with an explicit _repo.Flush after the delete.
        /// </summary>
        void IBelriZoModelWriter.DeleteVersionNumberByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.IVersionNumber>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// The version-number table lock defaults to TableLockLevel.Write.
        /// </summary>
        void IBelriZoModelWriter.LockVersionNumberTable() => _repo.Lock<global::BelriZo.Business.Data.IVersionNumber>(TableLockLevel.Write);

        void IBelriZoModelWriter.LockVersionNumberTable(TableLockLevel lockLevel) => _repo.Lock<global::BelriZo.Business.Data.IVersionNumber>(lockLevel);

        /// <summary>
        /// Each access to Users calls _repo.Linq again and returns a new query root.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IUser> IBelriZoModelReaderBase.Users => _repo.Linq<global::BelriZo.Business.Data.IUser>();

        ICriteria IBelriZoModelReaderBase.UserCriteriaQuery() => _repo.Criteria<global::BelriZo.Business.Data.IUser>();

        /// <summary>
        /// The user list is a read-only wrapper over the list _repo.List returned, with no copy
        /// made.
        /// </summary>
        IReadOnlyList<global::BelriZo.Business.Data.IUser> IBelriZoModelReaderBase.ListUsers() => new ReadOnlyCollection<global::BelriZo.Business.Data.IUser>(_repo.List<global::BelriZo.Business.Data.IUser>());

        bool IBelriZoModelReaderBase.AnyUsers() => _repo.Any<global::BelriZo.Business.Data.IUser>();

        long IBelriZoModelReaderBase.CountUsers() => _repo.Count<global::BelriZo.Business.Data.IUser>();

        global::BelriZo.Business.Data.IUser IBelriZoModelReaderBase.SingleUser() => _repo.Single<global::BelriZo.Business.Data.IUser>();

        /// <summary>
        /// This returns a found user or a new one from _repo.New, never null. For example, an
        /// unknown id yields a fresh IUser with no stored data, so checking the result for null
        /// cannot detect a missing user.
        /// </summary>
        global::BelriZo.Business.Data.IUser IBelriZoModelReaderBase.SingleUser(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IUser>(id) ?? _repo.New<global::BelriZo.Business.Data.IUser>();

        global::BelriZo.Business.Data.IUser IBelriZoModelReaderBase.SingleOrDefaultUser(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IUser>(id);

        global::BelriZo.Business.Data.IUser IBelriZoModelReaderBase.NewUser() => _repo.New<global::BelriZo.Business.Data.IUser>();

        /// <summary>
        /// GetProxy builds the reference to the user; this class does no lookup of its own.
        /// </summary>
        global::BelriZo.Business.Data.IUser IBelriZoModelReader.UserProxy(Guid id) => _repo.GetProxy<global::BelriZo.Business.Data.IUser>(id);

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IUser entity) => _repo.Create(entity);

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IUser entity) => _repo.Update(entity);

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IUser entity) => _repo.Delete(entity);

        /// <summary>
        /// This loads the user through _repo.Single, then deletes it. It does not flush.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteUserById(System.Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.IUser>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IUser entity, Guid id) => _repo.Create(entity, id);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUser entity) => _repo.CreateAndFlush(entity);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IUser entity, Guid id) => _repo.CreateAndFlush(entity, id);

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IUser entity) => _repo.UpdateAndFlush(entity);

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IUser entity) => _repo.Save(entity);

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IUser entity) => _repo.SaveAndFlush(entity);

        /// <summary>
        /// This returns _repo.Merge's result, which may be a different object than the user passed
        /// in.
        /// </summary>
        global::BelriZo.Business.Data.IUser IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IUser entity) => _repo.Merge(entity);

        global::BelriZo.Business.Data.IUser IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IUser entity) => _repo.MergeAndFlush(entity);

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IUser entity) => _repo.DeleteAndFlush(entity);

        /// <summary>
        /// Load, delete, then a separate _repo.Flush call, in that order.
        /// </summary>
        void IBelriZoModelWriter.DeleteUserByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.IUser>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// The user table lock defaults to TableLockLevel.Write.
        /// </summary>
        void IBelriZoModelWriter.LockUserTable() => _repo.Lock<global::BelriZo.Business.Data.IUser>(TableLockLevel.Write);

        void IBelriZoModelWriter.LockUserTable(TableLockLevel lockLevel) => _repo.Lock<global::BelriZo.Business.Data.IUser>(lockLevel);

        /// <summary>
        /// Each read calls _repo.Linq for roles afresh.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IRole> IBelriZoModelReaderBase.Roles => _repo.Linq<global::BelriZo.Business.Data.IRole>();

        ICriteria IBelriZoModelReaderBase.RoleCriteriaQuery() => _repo.Criteria<global::BelriZo.Business.Data.IRole>();

        /// <summary>
        /// Role objects in the read-only list are the same references _repo.List gave back.
        /// </summary>
        IReadOnlyList<global::BelriZo.Business.Data.IRole> IBelriZoModelReaderBase.ListRoles() => new ReadOnlyCollection<global::BelriZo.Business.Data.IRole>(_repo.List<global::BelriZo.Business.Data.IRole>());

        bool IBelriZoModelReaderBase.AnyRoles() => _repo.Any<global::BelriZo.Business.Data.IRole>();

        long IBelriZoModelReaderBase.CountRoles() => _repo.Count<global::BelriZo.Business.Data.IRole>();

        global::BelriZo.Business.Data.IRole IBelriZoModelReaderBase.SingleRole() => _repo.Single<global::BelriZo.Business.Data.IRole>();

        /// <summary>
        /// A missing role id yields a new instance from _repo.New&lt;IRole&gt;(), not null.
        /// </summary>
        global::BelriZo.Business.Data.IRole IBelriZoModelReaderBase.SingleRole(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IRole>(id) ?? _repo.New<global::BelriZo.Business.Data.IRole>();

        global::BelriZo.Business.Data.IRole IBelriZoModelReaderBase.SingleOrDefaultRole(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IRole>(id);

        global::BelriZo.Business.Data.IRole IBelriZoModelReaderBase.NewRole() => _repo.New<global::BelriZo.Business.Data.IRole>();

        /// <summary>
        /// The role proxy comes directly from _repo.GetProxy.
        /// </summary>
        global::BelriZo.Business.Data.IRole IBelriZoModelReader.RoleProxy(Guid id) => _repo.GetProxy<global::BelriZo.Business.Data.IRole>(id);

        void IBelriZoModelWriterBase.Create(global::BelriZo.Business.Data.IRole entity) => _repo.Create(entity);

        void IBelriZoModelWriterBase.Update(global::BelriZo.Business.Data.IRole entity) => _repo.Update(entity);

        void IBelriZoModelWriterBase.Delete(global::BelriZo.Business.Data.IRole entity) => _repo.Delete(entity);

        /// <summary>
        /// This loads the role with _repo.Single, then deletes it, without flushing.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteRoleById(System.Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.IRole>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(global::BelriZo.Business.Data.IRole entity, Guid id) => _repo.Create(entity, id);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IRole entity) => _repo.CreateAndFlush(entity);

        void IBelriZoModelWriter.CreateAndFlush(global::BelriZo.Business.Data.IRole entity, Guid id) => _repo.CreateAndFlush(entity, id);

        void IBelriZoModelWriter.UpdateAndFlush(global::BelriZo.Business.Data.IRole entity) => _repo.UpdateAndFlush(entity);

        void IBelriZoModelWriter.Save(global::BelriZo.Business.Data.IRole entity) => _repo.Save(entity);

        void IBelriZoModelWriter.SaveAndFlush(global::BelriZo.Business.Data.IRole entity) => _repo.SaveAndFlush(entity);

        /// <summary>
        /// Callers should keep the role returned by _repo.Merge rather than the argument.
        /// </summary>
        global::BelriZo.Business.Data.IRole IBelriZoModelWriter.Merge(global::BelriZo.Business.Data.IRole entity) => _repo.Merge(entity);

        global::BelriZo.Business.Data.IRole IBelriZoModelWriter.MergeAndFlush(global::BelriZo.Business.Data.IRole entity) => _repo.MergeAndFlush(entity);

        void IBelriZoModelWriter.DeleteAndFlush(global::BelriZo.Business.Data.IRole entity) => _repo.DeleteAndFlush(entity);

        /// <summary>
        /// After the load and the non-flushing delete, _repo.Flush runs as its own step.
        /// </summary>
        void IBelriZoModelWriter.DeleteRoleByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<global::BelriZo.Business.Data.IRole>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// The role table lock defaults to TableLockLevel.Write.
        /// </summary>
        void IBelriZoModelWriter.LockRoleTable() => _repo.Lock<global::BelriZo.Business.Data.IRole>(TableLockLevel.Write);

        void IBelriZoModelWriter.LockRoleTable(TableLockLevel lockLevel) => _repo.Lock<global::BelriZo.Business.Data.IRole>(lockLevel);

        /// <summary>
        /// Each read calls _repo.Linq again, giving a new query root over user policies.
        /// </summary>
        IQueryable<global::BelriZo.Business.Data.IUserPolicy> IBelriZoModelReaderBase.UserPolicies => _repo.Linq<global::BelriZo.Business.Data.IUserPolicy>();

        ICriteria IBelriZoModelReaderBase.UserPolicyCriteriaQuery() => _repo.Criteria<global::BelriZo.Business.Data.IUserPolicy>();

        /// <summary>
        /// The user-policy list is wrapped read-only around the list from _repo.List, without a
        /// copy.
        /// </summary>
        IReadOnlyList<global::BelriZo.Business.Data.IUserPolicy> IBelriZoModelReaderBase.ListUserPolicies() => new ReadOnlyCollection<global::BelriZo.Business.Data.IUserPolicy>(_repo.List<global::BelriZo.Business.Data.IUserPolicy>());

        bool IBelriZoModelReaderBase.AnyUserPolicies() => _repo.Any<global::BelriZo.Business.Data.IUserPolicy>();

        long IBelriZoModelReaderBase.CountUserPolicies() => _repo.Count<global::BelriZo.Business.Data.IUserPolicy>();

        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelReaderBase.SingleUserPolicy() => _repo.Single<global::BelriZo.Business.Data.IUserPolicy>();

        /// <summary>
        /// The id lookup falls back to _repo.New&lt;IUserPolicy&gt;() when SingleOrDefault finds
        /// nothing, so the result is never null.
        /// </summary>
        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelReaderBase.SingleUserPolicy(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IUserPolicy>(id) ?? _repo.New<global::BelriZo.Business.Data.IUserPolicy>();

        /// <summary>
        /// Only this lookup reports a missing user policy as null; the overload above replaces that
        /// null with a new instance.
        /// </summary>
        global::BelriZo.Business.Data.IUserPolicy IBelriZoModelReaderBase.SingleOrDefaultUserPolicy(Guid id)
            => _repo.SingleOrDefault<global::BelriZo.Business.Data.IUserPolicy>(id);
    }
}
