/*
 * Exposes credential objects, credential object visibilities, credential object actions, custom
 * fields, email details and email settings through the BelriZo reader and writer interfaces. Each
 * member is an explicit interface implementation that forwards straight to the shared _repo field,
 * passing the entity interface as the generic argument. Reads come as LINQ queryables, NHibernate
 * criteria, read-only lists, existence checks, counts and single lookups. Writes come as create,
 * update, save, merge, delete and table-lock calls, most paired with an AndFlush variant.
 * Delete-by-id members load the entity first and then delete it. Every revision and audit member
 * throws NotImplementedException, so no audit history can be read through this class.
 */
namespace BelriZo.Business.Data
{
    using System;
    using System.Collections.Generic;

    using System.Collections.ObjectModel;

    using System.Linq;

    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.Envers.Query;

    using MelveTec;
    using MelveTec.Typed;

    using Pleasant.Processing.Database;



    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
    {

        /// <summary>
        /// Deletes by key in two steps: _repo.Single loads the entity for id, then that loaded
        /// instance goes to _repo.Delete. No Flush follows here, which is the only difference from
        /// DeleteCredentialObjectByIdAndFlush.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteCredentialObjectById(System.Guid id)
        {
            // The lookup must come first because _repo.Delete takes an entity instance, not a key;
            // what happens for an id with no row is decided by _repo.Single.
            ICredentialObject deleteEntity = _repo.Single<ICredentialObject>(id);
            _repo.Delete<ICredentialObject>(deleteEntity);
        }



        /// <summary>
        /// Passes a caller-chosen Guid key along with the entity. The base Create(entity) overload
        /// passes only the entity.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.ICredentialObject entity, System.Guid id)
        {
            _repo.Create<BelriZo.Business.Data.ICredentialObject>(entity, id);
        }

        /// <summary>
        /// No id is supplied, so choosing the key is left to _repo.CreateAndFlush.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ICredentialObject entity)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.ICredentialObject>(entity);
        }

        /// <summary>
        /// Same as the one-argument CreateAndFlush but with an explicit key, matching
        /// Create(entity, id).
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ICredentialObject entity, System.Guid id)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.ICredentialObject>(entity, id);
        }

        /// <summary>
        /// Flushing counterpart of the base Update; the entity is forwarded unchanged to
        /// _repo.UpdateAndFlush.
        /// </summary>
        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.ICredentialObject entity)
        {
            _repo.UpdateAndFlush<BelriZo.Business.Data.ICredentialObject>(entity);
        }



        /// <summary>
        /// Save is a separate repository operation from Create and Update. The wrapper adds no
        /// checks of its own and forwards the entity as given.
        /// </summary>
        void IBelriZoModelWriter.Save(BelriZo.Business.Data.ICredentialObject entity)
        {
             _repo.Save<BelriZo.Business.Data.ICredentialObject>(entity);
        }



        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.ICredentialObject entity)
        {
             _repo.SaveAndFlush<BelriZo.Business.Data.ICredentialObject>(entity);
        }



        /// <summary>
        /// Unlike the other writes, this returns a value: whatever _repo.Merge hands back, passed
        /// through unchanged.
        /// </summary>
        BelriZo.Business.Data.ICredentialObject IBelriZoModelWriter.Merge(BelriZo.Business.Data.ICredentialObject entity)
        {
            return _repo.Merge<BelriZo.Business.Data.ICredentialObject>(entity);
        }



        BelriZo.Business.Data.ICredentialObject IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.ICredentialObject entity)
        {
            return _repo.MergeAndFlush<BelriZo.Business.Data.ICredentialObject>(entity);
        }





        /// <summary>
        /// Takes an already-loaded entity. DeleteCredentialObjectByIdAndFlush reaches the same end
        /// starting from a key.
        /// </summary>
        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.ICredentialObject entity)
        {
             _repo.DeleteAndFlush<BelriZo.Business.Data.ICredentialObject>(entity);
        }



        /// <summary>
        /// Load, delete, flush, in that order. Flush is a separate call with no type argument,
        /// issued only after the Delete has been queued.
        /// </summary>
        void IBelriZoModelWriter.DeleteCredentialObjectByIdAndFlush(System.Guid id)
        {
            ICredentialObject deleteEntity = _repo.Single<ICredentialObject>(id);
            _repo.Delete<ICredentialObject>(deleteEntity);
            // If this call were moved above Delete, the removal would not be covered by this
            // flush.
            _repo.Flush();
        }

        /// <summary>
        /// This overload passes no lock level, so the level is left to _repo.Lock; the next
        /// overload forwards an explicit TableLockLevel.
        /// </summary>
        void IBelriZoModelWriter.LockCredentialObjectTable()
        {
            _repo.Lock<BelriZo.Business.Data.ICredentialObject>();
        }

        void IBelriZoModelWriter.LockCredentialObjectTable(MelveTec.TableLockLevel lockLevel)
        {
            _repo.Lock<BelriZo.Business.Data.ICredentialObject>(lockLevel);
        }

        /// <summary>
        /// Reachable only through an IBelriZoModelReaderBase reference, or a reference to an
        /// interface derived from it, because it is an explicit implementation. Callers can chain
        /// further LINQ operators onto the IQueryable from _repo.Linq.
        /// </summary>
        IQueryable<BelriZo.Business.Data.ICredentialObjectVisibility> IBelriZoModelReaderBase.CredentialObjectVisibilities
        {
            get
            {
                return _repo.Linq<BelriZo.Business.Data.ICredentialObjectVisibility>();
            }
        }

        /// <summary>
        /// Second query entry point beside the IQueryable property. It returns an NHibernate
        /// ICriteria, so callers can add Restrictions, ordering or projections instead of LINQ.
        /// </summary>
        NHibernate.ICriteria IBelriZoModelReaderBase.CredentialObjectVisibilityCriteriaQuery()
        {
            return _repo.Criteria<BelriZo.Business.Data.ICredentialObjectVisibility>();
        }

        /// <summary>
        /// ReadOnlyCollection wraps the list returned by _repo.List as a read-only view rather than
        /// copying it, so callers cannot add or remove items through it. The constructor throws
        /// ArgumentNullException if that list is null.
        /// </summary>
        IReadOnlyList<BelriZo.Business.Data.ICredentialObjectVisibility> IBelriZoModelReaderBase.ListCredentialObjectVisibilities()
        {
            return new ReadOnlyCollection<BelriZo.Business.Data.ICredentialObjectVisibility>(_repo.List<BelriZo.Business.Data.ICredentialObjectVisibility>());
        }

        /// <summary>
        /// Yes/no check via _repo.Any, for callers that don't need the number
        /// CountCredentialObjectVisibilities returns.
        /// </summary>
        bool IBelriZoModelReaderBase.AnyCredentialObjectVisibilities()
        {
            return _repo.Any<BelriZo.Business.Data.ICredentialObjectVisibility>();
        }

        /// <summary>
        /// The count is returned as a long, as _repo.Count gives it.
        /// </summary>
        long IBelriZoModelReaderBase.CountCredentialObjectVisibilities()
        {
            return _repo.Count<BelriZo.Business.Data.ICredentialObjectVisibility>();
        }

        /// <summary>
        /// This overload takes no key, so which row comes back, and what happens with zero or
        /// several rows, is decided entirely by _repo.Single.
        /// </summary>
        BelriZo.Business.Data.ICredentialObjectVisibility IBelriZoModelReaderBase.SingleCredentialObjectVisibility()
        {
            return _repo.Single<BelriZo.Business.Data.ICredentialObjectVisibility>();
        }
        /// <summary>
        /// Falls back to a fresh object instead of null: SingleOrDefault yields null for an id with
        /// no row, and the ?? operator then evaluates _repo.New. For example, an unknown Guid
        /// returns a newly made visibility object, so a null check cannot reveal that the row was
        /// missing; use SingleOrDefaultCredentialObjectVisibility for that.
        /// </summary>
        BelriZo.Business.Data.ICredentialObjectVisibility IBelriZoModelReaderBase.SingleCredentialObjectVisibility(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.ICredentialObjectVisibility>(id) ?? _repo.New<ICredentialObjectVisibility>();
        }

        /// <summary>
        /// Null from _repo.SingleOrDefault is passed through as is, which makes this the overload
        /// for detecting absence.
        /// </summary>
        BelriZo.Business.Data.ICredentialObjectVisibility IBelriZoModelReaderBase.SingleOrDefaultCredentialObjectVisibility(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.ICredentialObjectVisibility>(id);
        }

        /// <summary>
        /// The object comes only from _repo.New. Nothing here passes it to a Create or Save member;
        /// that takes a separate writer call.
        /// </summary>
        BelriZo.Business.Data.ICredentialObjectVisibility IBelriZoModelReaderBase.NewCredentialObjectVisibility()
        {
            return _repo.New<BelriZo.Business.Data.ICredentialObjectVisibility>();
        }
        /// <summary>
        /// Returns whatever _repo.GetProxy yields for id. There is no null fallback here, unlike
        /// SingleCredentialObjectVisibility(id).
        /// </summary>
        BelriZo.Business.Data.ICredentialObjectVisibility IBelriZoModelReader.CredentialObjectVisibilityProxy(System.Guid id)
        {
            return _repo.GetProxy<BelriZo.Business.Data.ICredentialObjectVisibility>(id);
        }

        /// <summary>
        /// This and the next three audit members throw NotImplementedException on every call, even
        /// though their signatures use NHibernate.Envers types, so revision history cannot be read
        /// through this class.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetCredentialObjectVisibilityRevisions(System.Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.Data.ICredentialObjectVisibility IBelriZoModelReader.SingleCredentialObjectVisibilityAtRevision(System.Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// entitiesOnly and includeDeleted are never read, because the method throws first.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCredentialObjectVisibilities(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryCredentialObjectVisibilitiesAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }



        /// <summary>
        /// Base Create without a key. The IBelriZoModelWriter overloads below add the explicit-id
        /// and flushing variants for the same entity.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
            _repo.Create<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }



        /// <summary>
        /// Plain update with no flush; UpdateAndFlush is the flushing form.
        /// </summary>
        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
            _repo.Update<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }



        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
            _repo.Delete<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }



        /// <summary>
        /// Loads by id with _repo.Single, then deletes that instance. No Flush follows, so timing
        /// is left to the repository, unlike DeleteCredentialObjectVisibilityByIdAndFlush.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteCredentialObjectVisibilityById(System.Guid id)
        {
            ICredentialObjectVisibility deleteEntity = _repo.Single<ICredentialObjectVisibility>(id);
            _repo.Delete<ICredentialObjectVisibility>(deleteEntity);
        }



        /// <summary>
        /// Forwards the caller's Guid key with the entity to _repo.Create.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.ICredentialObjectVisibility entity, System.Guid id)
        {
            _repo.Create<BelriZo.Business.Data.ICredentialObjectVisibility>(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }

        /// <summary>
        /// Explicit-key form of CreateAndFlush for visibilities.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ICredentialObjectVisibility entity, System.Guid id)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.ICredentialObjectVisibility>(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
            _repo.UpdateAndFlush<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }



        /// <summary>
        /// Forwarded unchanged to _repo.Save; flushing is left to SaveAndFlush.
        /// </summary>
        void IBelriZoModelWriter.Save(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
             _repo.Save<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }



        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
             _repo.SaveAndFlush<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }



        /// <summary>
        /// Returns the repository's merge result, unlike the void write members.
        /// </summary>
        BelriZo.Business.Data.ICredentialObjectVisibility IBelriZoModelWriter.Merge(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
            return _repo.Merge<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }



        BelriZo.Business.Data.ICredentialObjectVisibility IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
            return _repo.MergeAndFlush<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }





        /// <summary>
        /// Deletes an instance the caller already holds and flushes in one repository call.
        /// </summary>
        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.ICredentialObjectVisibility entity)
        {
             _repo.DeleteAndFlush<BelriZo.Business.Data.ICredentialObjectVisibility>(entity);
        }



        /// <summary>
        /// Same load, delete, flush order as for credential objects; the Flush is placed after
        /// Delete so that it follows the queued removal.
        /// </summary>
        void IBelriZoModelWriter.DeleteCredentialObjectVisibilityByIdAndFlush(System.Guid id)
        {
            ICredentialObjectVisibility deleteEntity = _repo.Single<ICredentialObjectVisibility>(id);
            _repo.Delete<ICredentialObjectVisibility>(deleteEntity);
            _repo.Flush();
        }

        /// <summary>
        /// Locks the visibility table at whatever level _repo chooses by default; use the
        /// TableLockLevel overload to choose the level.
        /// </summary>
        void IBelriZoModelWriter.LockCredentialObjectVisibilityTable()
        {
            _repo.Lock<BelriZo.Business.Data.ICredentialObjectVisibility>();
        }

        void IBelriZoModelWriter.LockCredentialObjectVisibilityTable(MelveTec.TableLockLevel lockLevel)
        {
            _repo.Lock<BelriZo.Business.Data.ICredentialObjectVisibility>(lockLevel);
        }

        /// <summary>
        /// LINQ entry point for credential object actions; callers can keep composing the returned
        /// IQueryable.
        /// </summary>
        IQueryable<BelriZo.Business.Data.ICredObjAction> IBelriZoModelReaderBase.CredObjActions
        {
            get
            {
                return _repo.Linq<BelriZo.Business.Data.ICredObjAction>();
            }
        }

        /// <summary>
        /// Criteria-based alternative to the CredObjActions queryable.
        /// </summary>
        NHibernate.ICriteria IBelriZoModelReaderBase.CredObjActionCriteriaQuery()
        {
            return _repo.Criteria<BelriZo.Business.Data.ICredObjAction>();
        }

        /// <summary>
        /// A read-only wrapper over the list from _repo.List; it cannot be used to change the list.
        /// </summary>
        IReadOnlyList<BelriZo.Business.Data.ICredObjAction> IBelriZoModelReaderBase.ListCredObjActions()
        {
            return new ReadOnlyCollection<BelriZo.Business.Data.ICredObjAction>(_repo.List<BelriZo.Business.Data.ICredObjAction>());
        }

        bool IBelriZoModelReaderBase.AnyCredObjActions()
        {
            return _repo.Any<BelriZo.Business.Data.ICredObjAction>();
        }

        /// <summary>
        /// Long count from _repo.Count, handy when only the number of actions matters.
        /// </summary>
        long IBelriZoModelReaderBase.CountCredObjActions()
        {
            return _repo.Count<BelriZo.Business.Data.ICredObjAction>();
        }

        /// <summary>
        /// Keyless Single: row choice and zero-or-many handling belong to _repo.Single.
        /// </summary>
        BelriZo.Business.Data.ICredObjAction IBelriZoModelReaderBase.SingleCredObjAction()
        {
            return _repo.Single<BelriZo.Business.Data.ICredObjAction>();
        }
        /// <summary>
        /// If no action has this id, the ?? falls back to _repo.New, so the caller gets a fresh
        /// action instead of null. SingleOrDefaultCredObjAction keeps the null.
        /// </summary>
        BelriZo.Business.Data.ICredObjAction IBelriZoModelReaderBase.SingleCredObjAction(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.ICredObjAction>(id) ?? _repo.New<ICredObjAction>();
        }

        BelriZo.Business.Data.ICredObjAction IBelriZoModelReaderBase.SingleOrDefaultCredObjAction(System.Guid id)
        {
            // Returns null for a missing id, as _repo.SingleOrDefault yields it.
            return _repo.SingleOrDefault<BelriZo.Business.Data.ICredObjAction>(id);
        }

        BelriZo.Business.Data.ICredObjAction IBelriZoModelReaderBase.NewCredObjAction()
        {
            return _repo.New<BelriZo.Business.Data.ICredObjAction>();
        }
        /// <summary>
        /// Proxy lookup by id, passed through without a fallback.
        /// </summary>
        BelriZo.Business.Data.ICredObjAction IBelriZoModelReader.CredObjActionProxy(System.Guid id)
        {
            return _repo.GetProxy<BelriZo.Business.Data.ICredObjAction>(id);
        }

        /// <summary>
        /// The four action audit members all throw NotImplementedException unconditionally.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetCredObjActionRevisions(System.Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.Data.ICredObjAction IBelriZoModelReader.SingleCredObjActionAtRevision(System.Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCredObjActions(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// revision and includeUnchanged go unused because of the throw.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryCredObjActionsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }



        /// <summary>
        /// Create without a key; Create(entity, id) and the CreateAndFlush overloads are the keyed
        /// and flushing forms.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.ICredObjAction entity)
        {
            _repo.Create<BelriZo.Business.Data.ICredObjAction>(entity);
        }



        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.ICredObjAction entity)
        {
            _repo.Update<BelriZo.Business.Data.ICredObjAction>(entity);
        }



        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.ICredObjAction entity)
        {
            _repo.Delete<BelriZo.Business.Data.ICredObjAction>(entity);
        }



        /// <summary>
        /// Two-step delete by key: load with _repo.Single, then pass the instance to _repo.Delete;
        /// no flush.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteCredObjActionById(System.Guid id)
        {
            ICredObjAction deleteEntity = _repo.Single<ICredObjAction>(id);
            _repo.Delete<ICredObjAction>(deleteEntity);
        }



        /// <summary>
        /// Caller supplies the action's Guid key explicitly.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.ICredObjAction entity, System.Guid id)
        {
            _repo.Create<BelriZo.Business.Data.ICredObjAction>(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ICredObjAction entity)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.ICredObjAction>(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ICredObjAction entity, System.Guid id)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.ICredObjAction>(entity, id);
        }

        /// <summary>
        /// Update followed by a flush in a single repository call.
        /// </summary>
        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.ICredObjAction entity)
        {
            _repo.UpdateAndFlush<BelriZo.Business.Data.ICredObjAction>(entity);
        }



        void IBelriZoModelWriter.Save(BelriZo.Business.Data.ICredObjAction entity)
        {
             _repo.Save<BelriZo.Business.Data.ICredObjAction>(entity);
        }



        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.ICredObjAction entity)
        {
             _repo.SaveAndFlush<BelriZo.Business.Data.ICredObjAction>(entity);
        }



        /// <summary>
        /// Hands back the merged action that _repo.Merge returns.
        /// </summary>
        BelriZo.Business.Data.ICredObjAction IBelriZoModelWriter.Merge(BelriZo.Business.Data.ICredObjAction entity)
        {
            return _repo.Merge<BelriZo.Business.Data.ICredObjAction>(entity);
        }



        BelriZo.Business.Data.ICredObjAction IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.ICredObjAction entity)
        {
            return _repo.MergeAndFlush<BelriZo.Business.Data.ICredObjAction>(entity);
        }





        /// <summary>
        /// Flushing delete of an action instance the caller already holds.
        /// </summary>
        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.ICredObjAction entity)
        {
             _repo.DeleteAndFlush<BelriZo.Business.Data.ICredObjAction>(entity);
        }



        /// <summary>
        /// Key-based delete with an explicit Flush issued after the Delete.
        /// </summary>
        void IBelriZoModelWriter.DeleteCredObjActionByIdAndFlush(System.Guid id)
        {
            ICredObjAction deleteEntity = _repo.Single<ICredObjAction>(id);
            _repo.Delete<ICredObjAction>(deleteEntity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockCredObjActionTable()
        {
            _repo.Lock<BelriZo.Business.Data.ICredObjAction>();
        }

        /// <summary>
        /// Forwards the requested TableLockLevel for the action table unchanged.
        /// </summary>
        void IBelriZoModelWriter.LockCredObjActionTable(MelveTec.TableLockLevel lockLevel)
        {
            _repo.Lock<BelriZo.Business.Data.ICredObjAction>(lockLevel);
        }

        /// <summary>
        /// LINQ queryable of custom fields from _repo.Linq, for further filtering by the caller.
        /// </summary>
        IQueryable<BelriZo.Business.Data.ICustomField> IBelriZoModelReaderBase.CustomFields
        {
            get
            {
                return _repo.Linq<BelriZo.Business.Data.ICustomField>();
            }
        }

        /// <summary>
        /// Returns NHibernate criteria for custom fields, for Restrictions-style queries.
        /// </summary>
        NHibernate.ICriteria IBelriZoModelReaderBase.CustomFieldCriteriaQuery()
        {
            return _repo.Criteria<BelriZo.Business.Data.ICustomField>();
        }

        /// <summary>
        /// ReadOnlyCollection view over _repo.List; it throws ArgumentNullException if that list is
        /// null.
        /// </summary>
        IReadOnlyList<BelriZo.Business.Data.ICustomField> IBelriZoModelReaderBase.ListCustomFields()
        {
            return new ReadOnlyCollection<BelriZo.Business.Data.ICustomField>(_repo.List<BelriZo.Business.Data.ICustomField>());
        }

        /// <summary>
        /// Existence check for custom fields without counting them.
        /// </summary>
        bool IBelriZoModelReaderBase.AnyCustomFields()
        {
            return _repo.Any<BelriZo.Business.Data.ICustomField>();
        }

        long IBelriZoModelReaderBase.CountCustomFields()
        {
            return _repo.Count<BelriZo.Business.Data.ICustomField>();
        }

        BelriZo.Business.Data.ICustomField IBelriZoModelReaderBase.SingleCustomField()
        {
            return _repo.Single<BelriZo.Business.Data.ICustomField>();
        }
        /// <summary>
        /// Unknown id: SingleOrDefault gives null, and ?? substitutes _repo.New, so a new custom
        /// field comes back rather than null.
        /// </summary>
        BelriZo.Business.Data.ICustomField IBelriZoModelReaderBase.SingleCustomField(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.ICustomField>(id) ?? _repo.New<ICustomField>();
        }

        /// <summary>
        /// Use this overload when a missing custom field must show up as null.
        /// </summary>
        BelriZo.Business.Data.ICustomField IBelriZoModelReaderBase.SingleOrDefaultCustomField(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.ICustomField>(id);
        }

        BelriZo.Business.Data.ICustomField IBelriZoModelReaderBase.NewCustomField()
        {
            return _repo.New<BelriZo.Business.Data.ICustomField>();
        }
        /// <summary>
        /// Proxy for the custom field id, as returned by _repo.GetProxy.
        /// </summary>
        BelriZo.Business.Data.ICustomField IBelriZoModelReader.CustomFieldProxy(System.Guid id)
        {
            return _repo.GetProxy<BelriZo.Business.Data.ICustomField>(id);
        }

        /// <summary>
        /// The custom field audit members throw NotImplementedException and never reach _repo.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetCustomFieldRevisions(System.Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.Data.ICustomField IBelriZoModelReader.SingleCustomFieldAtRevision(System.Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfCustomFields(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryCustomFieldsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }



        /// <summary>
        /// Create without a key for custom fields; the keyed form is Create(entity, id).
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.ICustomField entity)
        {
            _repo.Create<BelriZo.Business.Data.ICustomField>(entity);
        }



        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.ICustomField entity)
        {
            _repo.Update<BelriZo.Business.Data.ICustomField>(entity);
        }



        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.ICustomField entity)
        {
            _repo.Delete<BelriZo.Business.Data.ICustomField>(entity);
        }



        /// <summary>
        /// Deletes by key: loads with _repo.Single, then deletes; no flush.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteCustomFieldById(System.Guid id)
        {
            ICustomField deleteEntity = _repo.Single<ICustomField>(id);
            _repo.Delete<ICustomField>(deleteEntity);
        }



        void IBelriZoModelWriter.Create(BelriZo.Business.Data.ICustomField entity, System.Guid id)
        {
            _repo.Create<BelriZo.Business.Data.ICustomField>(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ICustomField entity)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.ICustomField>(entity);
        }

        /// <summary>
        /// Creates with an explicit key and flushes in one repository call.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.ICustomField entity, System.Guid id)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.ICustomField>(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.ICustomField entity)
        {
            _repo.UpdateAndFlush<BelriZo.Business.Data.ICustomField>(entity);
        }



        void IBelriZoModelWriter.Save(BelriZo.Business.Data.ICustomField entity)
        {
             _repo.Save<BelriZo.Business.Data.ICustomField>(entity);
        }



        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.ICustomField entity)
        {
             _repo.SaveAndFlush<BelriZo.Business.Data.ICustomField>(entity);
        }



        /// <summary>
        /// Returns the repository's merged custom field.
        /// </summary>
        BelriZo.Business.Data.ICustomField IBelriZoModelWriter.Merge(BelriZo.Business.Data.ICustomField entity)
        {
            return _repo.Merge<BelriZo.Business.Data.ICustomField>(entity);
        }



        BelriZo.Business.Data.ICustomField IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.ICustomField entity)
        {
            return _repo.MergeAndFlush<BelriZo.Business.Data.ICustomField>(entity);
        }





        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.ICustomField entity)
        {
             _repo.DeleteAndFlush<BelriZo.Business.Data.ICustomField>(entity);
        }



        /// <summary>
        /// Load, delete, then Flush; the flush comes last so that it follows the queued delete.
        /// </summary>
        void IBelriZoModelWriter.DeleteCustomFieldByIdAndFlush(System.Guid id)
        {
            ICustomField deleteEntity = _repo.Single<ICustomField>(id);
            _repo.Delete<ICustomField>(deleteEntity);
            _repo.Flush();
        }

        /// <summary>
        /// Table lock for custom fields at the repository's default level.
        /// </summary>
        void IBelriZoModelWriter.LockCustomFieldTable()
        {
            _repo.Lock<BelriZo.Business.Data.ICustomField>();
        }

        void IBelriZoModelWriter.LockCustomFieldTable(MelveTec.TableLockLevel lockLevel)
        {
            _repo.Lock<BelriZo.Business.Data.ICustomField>(lockLevel);
        }

        /// <summary>
        /// Queryable over email details; the property name is the plural-free entity name because
        /// the repository is queried by the IEmailDetails type.
        /// </summary>
        IQueryable<BelriZo.Business.Data.IEmailDetails> IBelriZoModelReaderBase.EmailDetails
        {
            get
            {
                return _repo.Linq<BelriZo.Business.Data.IEmailDetails>();
            }
        }

        /// <summary>
        /// Criteria query over IEmailDetails as an alternative to LINQ.
        /// </summary>
        NHibernate.ICriteria IBelriZoModelReaderBase.EmailDetailsCriteriaQuery()
        {
            return _repo.Criteria<BelriZo.Business.Data.IEmailDetails>();
        }

        /// <summary>
        /// Read-only view over the list _repo.List returns.
        /// </summary>
        IReadOnlyList<BelriZo.Business.Data.IEmailDetails> IBelriZoModelReaderBase.ListEmailDetails()
        {
            return new ReadOnlyCollection<BelriZo.Business.Data.IEmailDetails>(_repo.List<BelriZo.Business.Data.IEmailDetails>());
        }

        bool IBelriZoModelReaderBase.AnyEmailDetails()
        {
            return _repo.Any<BelriZo.Business.Data.IEmailDetails>();
        }

        /// <summary>
        /// Number of email details records, as a long.
        /// </summary>
        long IBelriZoModelReaderBase.CountEmailDetails()
        {
            return _repo.Count<BelriZo.Business.Data.IEmailDetails>();
        }

        BelriZo.Business.Data.IEmailDetails IBelriZoModelReaderBase.SingleEmailDetails()
        {
            return _repo.Single<BelriZo.Business.Data.IEmailDetails>();
        }
        /// <summary>
        /// Missing id leads to a fresh object from _repo.New through the ?? fallback;
        /// SingleOrDefaultEmailDetails returns null instead.
        /// </summary>
        BelriZo.Business.Data.IEmailDetails IBelriZoModelReaderBase.SingleEmailDetails(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IEmailDetails>(id) ?? _repo.New<IEmailDetails>();
        }

        BelriZo.Business.Data.IEmailDetails IBelriZoModelReaderBase.SingleOrDefaultEmailDetails(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IEmailDetails>(id);
        }

        BelriZo.Business.Data.IEmailDetails IBelriZoModelReaderBase.NewEmailDetails()
        {
            return _repo.New<BelriZo.Business.Data.IEmailDetails>();
        }
        /// <summary>
        /// Passes the id to _repo.GetProxy and returns its result directly.
        /// </summary>
        BelriZo.Business.Data.IEmailDetails IBelriZoModelReader.EmailDetailsProxy(System.Guid id)
        {
            return _repo.GetProxy<BelriZo.Business.Data.IEmailDetails>(id);
        }

        /// <summary>
        /// Email details revisions cannot be read here; these four members throw
        /// NotImplementedException.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetEmailDetailsRevisions(System.Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.Data.IEmailDetails IBelriZoModelReader.SingleEmailDetailsAtRevision(System.Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfEmailDetails(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryEmailDetailsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }



        /// <summary>
        /// Create without a key for email details.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.IEmailDetails entity)
        {
            _repo.Create<BelriZo.Business.Data.IEmailDetails>(entity);
        }



        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.IEmailDetails entity)
        {
            _repo.Update<BelriZo.Business.Data.IEmailDetails>(entity);
        }



        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.IEmailDetails entity)
        {
            _repo.Delete<BelriZo.Business.Data.IEmailDetails>(entity);
        }



        /// <summary>
        /// Two-step delete by id without a flush.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteEmailDetailsById(System.Guid id)
        {
            IEmailDetails deleteEntity = _repo.Single<IEmailDetails>(id);
            _repo.Delete<IEmailDetails>(deleteEntity);
        }



        /// <summary>
        /// Keyed create for email details.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.IEmailDetails entity, System.Guid id)
        {
            _repo.Create<BelriZo.Business.Data.IEmailDetails>(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IEmailDetails entity)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.IEmailDetails>(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IEmailDetails entity, System.Guid id)
        {
            _repo.CreateAndFlush<BelriZo.Business.Data.IEmailDetails>(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.IEmailDetails entity)
        {
            _repo.UpdateAndFlush<BelriZo.Business.Data.IEmailDetails>(entity);
        }



        void IBelriZoModelWriter.Save(BelriZo.Business.Data.IEmailDetails entity)
        {
             _repo.Save<BelriZo.Business.Data.IEmailDetails>(entity);
        }



        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.IEmailDetails entity)
        {
             _repo.SaveAndFlush<BelriZo.Business.Data.IEmailDetails>(entity);
        }



        /// <summary>
        /// Merge result from the repository is returned to the caller.
        /// </summary>
        BelriZo.Business.Data.IEmailDetails IBelriZoModelWriter.Merge(BelriZo.Business.Data.IEmailDetails entity)
        {
            return _repo.Merge<BelriZo.Business.Data.IEmailDetails>(entity);
        }



        BelriZo.Business.Data.IEmailDetails IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.IEmailDetails entity)
        {
            return _repo.MergeAndFlush<BelriZo.Business.Data.IEmailDetails>(entity);
        }





        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.IEmailDetails entity)
        {
             _repo.DeleteAndFlush<BelriZo.Business.Data.IEmailDetails>(entity);
        }



        /// <summary>
        /// Deletes by id and then flushes, in that order.
        /// </summary>
        void IBelriZoModelWriter.DeleteEmailDetailsByIdAndFlush(System.Guid id)
        {
            IEmailDetails deleteEntity = _repo.Single<IEmailDetails>(id);
            _repo.Delete<IEmailDetails>(deleteEntity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockEmailDetailsTable()
        {
            _repo.Lock<BelriZo.Business.Data.IEmailDetails>();
        }

        /// <summary>
        /// Locks the email details table at the requested TableLockLevel.
        /// </summary>
        void IBelriZoModelWriter.LockEmailDetailsTable(MelveTec.TableLockLevel lockLevel)
        {
            _repo.Lock<BelriZo.Business.Data.IEmailDetails>(lockLevel);
        }

        /// <summary>
        /// LINQ entry point for email settings, composed further by callers.
        /// </summary>
        IQueryable<BelriZo.Business.Data.IEmailSettings> IBelriZoModelReaderBase.EmailSettings
        {
            get
            {
                return _repo.Linq<BelriZo.Business.Data.IEmailSettings>();
            }
        }

        /// <summary>
        /// NHibernate criteria over email settings.
        /// </summary>
        NHibernate.ICriteria IBelriZoModelReaderBase.EmailSettingsCriteriaQuery()
        {
            return _repo.Criteria<BelriZo.Business.Data.IEmailSettings>();
        }

        /// <summary>
        /// Email settings list wrapped read-only; items cannot be added or removed through the
        /// wrapper.
        /// </summary>
        IReadOnlyList<BelriZo.Business.Data.IEmailSettings> IBelriZoModelReaderBase.ListEmailSettings()
        {
            return new ReadOnlyCollection<BelriZo.Business.Data.IEmailSettings>(_repo.List<BelriZo.Business.Data.IEmailSettings>());
        }

        bool IBelriZoModelReaderBase.AnyEmailSettings()
        {
            return _repo.Any<BelriZo.Business.Data.IEmailSettings>();
        }

        long IBelriZoModelReaderBase.CountEmailSettings()
        {
            return _repo.Count<BelriZo.Business.Data.IEmailSettings>();
        }

        /// <summary>
        /// Keyless Single for settings: which record is returned, and how zero or several are
        /// handled, is left to _repo.Single.
        /// </summary>
        BelriZo.Business.Data.IEmailSettings IBelriZoModelReaderBase.SingleEmailSettings()
        {
            return _repo.Single<BelriZo.Business.Data.IEmailSettings>();
        }
        /// <summary>
        /// With no matching id this gives a fresh settings object from _repo.New instead of null,
        /// so callers cannot use null to test for existence.
        /// </summary>
        BelriZo.Business.Data.IEmailSettings IBelriZoModelReaderBase.SingleEmailSettings(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IEmailSettings>(id) ?? _repo.New<IEmailSettings>();
        }

        /// <summary>
        /// Null-preserving lookup for email settings.
        /// </summary>
        BelriZo.Business.Data.IEmailSettings IBelriZoModelReaderBase.SingleOrDefaultEmailSettings(System.Guid id)
        {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IEmailSettings>(id);
        }

        /// <summary>
        /// Fresh settings object from _repo.New; storing it takes a separate Create or Save call.
        /// </summary>
        BelriZo.Business.Data.IEmailSettings IBelriZoModelReaderBase.NewEmailSettings()
        {
            return _repo.New<BelriZo.Business.Data.IEmailSettings>();
        }
        BelriZo.Business.Data.IEmailSettings IBelriZoModelReader.EmailSettingsProxy(System.Guid id)
        {
            return _repo.GetProxy<BelriZo.Business.Data.IEmailSettings>(id);
        }

        /// <summary>
        /// Email settings audit members throw NotImplementedException on every call.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetEmailSettingsRevisions(System.Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.Data.IEmailSettings IBelriZoModelReader.SingleEmailSettingsAtRevision(System.Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfEmailSettings(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// The revision arguments are ignored because the method throws immediately.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryEmailSettingsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }



        /// <summary>
        /// Keyless create of email settings, forwarded to _repo.Create.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.IEmailSettings entity)
        {
            _repo.Create<BelriZo.Business.Data.IEmailSettings>(entity);
        }



        /// <summary>
        /// Update of email settings forwarded to _repo.Update, with no flush of its own.
        /// </summary>
        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.IEmailSettings entity)
        {
            _repo.Update<BelriZo.Business.Data.IEmailSettings>(entity);
        }


    }
}
