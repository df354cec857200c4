/*
 * Makes eight entity types, IVirtualFile through ITemplate, reachable through the BelriZo reader
 * and writer interfaces. Each member body is a single call to a same-named helper that the class
 * inherits or declares. The entity type is given as a type argument or inferred from the entity
 * parameter, and any result is passed back unchanged. No fields are declared here and the members
 * share no state, so any caching, transaction or call-order rule belongs to those helpers. The
 * entity blocks largely repeat one layout: queries, single reads, New and proxy, base create,
 * update and delete, then id-taking, flushing, save, merge and lock variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelveTec;
using MelveTec.Typed;
using NHibernate;
using NHibernate.Criterion;
namespace BelriZo.Business.Data
{
    internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
    {
        /// <summary>
        /// Every member here is an explicit interface implementation. It can only be reached
        /// through a reference of the named interface type, never through a BelriZoModelWriter
        /// reference. The class must still implement IBelriZoModelReaderBase and
        /// IBelriZoModelWriterBase, by inheritance from IBelriZoModelWriter or in another part of
        /// this partial class.
        /// </summary>
        IVirtualFile IBelriZoModelReaderBase.SingleVirtualFile()
        {
            // The type argument is written out because there is no parameter for the compiler to
            // infer it from. No filter or id is passed, so which row counts as the single one is
            // left entirely to the helper.
            return Single<IVirtualFile>();
        }

        IVirtualFile IBelriZoModelReaderBase.SingleVirtualFile(Guid id)
        {
            // Uses the same helper name as the parameterless overload but adds the id. This
            // wrapper forwards Single and SingleOrDefault the same way and adds no check of its
            // own. Choosing between them is how the caller picks how a missing id is handled.
            return Single<IVirtualFile>(id);
        }

        IVirtualFile IBelriZoModelReaderBase.SingleOrDefaultVirtualFile(Guid id)
        {
            // Returns the helper's result as it stands, so whatever the helper yields for an
            // absent row reaches the caller untouched.
            return SingleOrDefault<IVirtualFile>(id);
        }

        IVirtualFile IBelriZoModelReaderBase.NewVirtualFile()
        {
            // Nothing in this method passes the new object to Create, Save or Merge. A caller that
            // wants it stored must call one of the writer members below itself.
            return New<IVirtualFile>();
        }

        /// <summary>
        /// Proxy accessors belong to IBelriZoModelReader, not IBelriZoModelReaderBase. A caller
        /// that holds only the base reader interface cannot request a proxy.
        /// </summary>
        IVirtualFile IBelriZoModelReader.VirtualFileProxy(Guid id)
        {
            // GetProxy receives only the type argument and the id. This wrapper reads no row and
            // checks nothing, so an id that matches no row is not detected at this point.
            return GetProxy<IVirtualFile>(id);
        }

        void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            // Inside an explicit implementation, the simple name Create cannot reach the interface
            // member itself. The call therefore binds to a Create the class inherits or declares,
            // chosen by the static type of entity, and does not recurse. The global:: prefix pins
            // the parameter to the Pleasant.VirtualFileSystem type, whatever same-named type the
            // usings or enclosing namespaces bring in.
            Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            // Like Create, the helper is picked by the compile-time type of entity, not by the
            // runtime type of the object passed in.
            Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFile entity)
        {
            // Needs an entity reference. The DeleteVirtualFileById member below takes only a Guid
            // instead.
            Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteVirtualFileById(Guid id)
        {
            // The type argument alone decides which entity type the id is aimed at. Every id here
            // is a Guid, so passing the wrong type argument would still compile and would send the
            // id to another entity type's helper.
            DeleteById<IVirtualFile>(id);
        }

        void IBelriZoModelWriter.Create(IVirtualFile entity, Guid id)
        {
            // Unlike the base Create, this overload carries a caller-chosen id and hands both
            // values to the helper. It sits on IBelriZoModelWriter, so code holding only
            // IBelriZoModelWriterBase cannot supply its own id.
            Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(IVirtualFile entity)
        {
            // Each AndFlush wrapper is identical to its plain counterpart except for the helper's
            // name. Any difference in when changes reach the database comes from the helpers, not
            // from this class.
            CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IVirtualFile entity, Guid id)
        {
            // Combines the id-taking and flushing variants. Neither the entity nor the id is
            // checked before forwarding.
            CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IVirtualFile entity)
        {
            UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IVirtualFile entity)
        {
            // Save is offered alongside Create and Update. Whether it inserts or updates is
            // decided by the helper, since this wrapper passes the entity on with no other
            // information.
            Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IVirtualFile entity)
        {
            SaveAndFlush(entity);
        }

        IVirtualFile IBelriZoModelWriter.Merge(IVirtualFile entity)
        {
            // Merge is one of only two writer members here that return a value. The wrapper does
            // not copy anything back into the argument, so callers that need the merged state must
            // use the returned instance.
            return Merge(entity);
        }

        IVirtualFile IBelriZoModelWriter.MergeAndFlush(IVirtualFile entity)
        {
            return MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IVirtualFile entity)
        {
            DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteVirtualFileByIdAndFlush(Guid id)
        {
            // An id-only delete routed to the flushing helper. As with DeleteVirtualFileById, the
            // explicit type argument is what picks the entity type.
            DeleteByIdAndFlush<IVirtualFile>(id);
        }

        void IBelriZoModelWriter.LockVirtualFileTable()
        {
            // Passes default(TableLockLevel) rather than a named level. This overload and the one
            // below reach the same Lock helper and differ only in the level argument.
            Lock<IVirtualFile>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockVirtualFileTable(TableLockLevel lockLevel)
        {
            // Passes the caller's level straight through with no range or value check.
            Lock<IVirtualFile>(lockLevel);
        }

        IQueryable<IVirtualFileData> IBelriZoModelReaderBase.VirtualFileDatves
        {
            // The getter calls Linq again on every access and caches nothing. Two reads of the
            // property therefore mean two helper calls.
            get { return Linq<IVirtualFileData>();
            }
        }

        ICriteria IBelriZoModelReaderBase.VirtualFileDataCriteriaQuery()
        {
            // Returns an NHibernate ICriteria with no restriction, ordering or projection added
            // here. Any narrowing must be added by the caller before the criteria is run.
            return Criteria<IVirtualFileData>();
        }

        IReadOnlyList<IVirtualFileData> IBelriZoModelReaderBase.ListVirtualFileDatves()
        {
            // No filter is passed, so the helper has nothing to narrow the rows by. Narrowing
            // needs the queryable or criteria accessors above.
            return List<IVirtualFileData>();
        }

        bool IBelriZoModelReaderBase.AnyVirtualFileDatves()
        {
            // Takes no filter, like the list member, so it answers only for the entity type as a
            // whole.
            return Any<IVirtualFileData>();
        }

        long IBelriZoModelReaderBase.CountVirtualFileDatves()
        {
            // The result is a long, so a count above Int32.MaxValue still fits in the return type.
            return Count<IVirtualFileData>();
        }

        IVirtualFileData IBelriZoModelReaderBase.SingleVirtualFileData()
        {
            return Single<IVirtualFileData>();
        }

        IVirtualFileData IBelriZoModelReaderBase.SingleVirtualFileData(Guid id)
        {
            return Single<IVirtualFileData>(id);
        }

        IVirtualFileData IBelriZoModelReaderBase.SingleOrDefaultVirtualFileData(Guid id)
        {
            return SingleOrDefault<IVirtualFileData>(id);
        }

        IVirtualFileData IBelriZoModelReaderBase.NewVirtualFileData()
        {
            return New<IVirtualFileData>();
        }

        /// <summary>
        /// Proxy access for IVirtualFileData is on IBelriZoModelReader, as it is for IVirtualFile.
        /// </summary>
        IVirtualFileData IBelriZoModelReader.VirtualFileDataProxy(Guid id)
        {
            return GetProxy<IVirtualFileData>(id);
        }

        /// <summary>
        /// The IBelriZoModelWriter members in this block name IVirtualFileData without the global::
        /// prefix. They rely on the usings and enclosing namespaces to resolve that name, while
        /// this member is pinned to the Pleasant.VirtualFileSystem type.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileData entity)
        {
            Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteVirtualFileDataById(Guid id)
        {
            // The Guid gives no clue to the entity type, so the explicit type argument is the only
            // thing tying this delete to IVirtualFileData.
            DeleteById<IVirtualFileData>(id);
        }

        void IBelriZoModelWriter.Create(IVirtualFileData entity, Guid id)
        {
            Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(IVirtualFileData entity)
        {
            CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IVirtualFileData entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IVirtualFileData entity)
        {
            UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IVirtualFileData entity)
        {
            Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IVirtualFileData entity)
        {
            SaveAndFlush(entity);
        }

        IVirtualFileData IBelriZoModelWriter.Merge(IVirtualFileData entity)
        {
            // The helper's return value is passed back, so callers should keep the returned
            // instance rather than assume the argument was updated.
            return Merge(entity);
        }

        IVirtualFileData IBelriZoModelWriter.MergeAndFlush(IVirtualFileData entity)
        {
            return MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IVirtualFileData entity)
        {
            DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteVirtualFileDataByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IVirtualFileData>(id);
        }

        void IBelriZoModelWriter.LockVirtualFileDataTable()
        {
            // Uses the same default-level pattern as the IVirtualFile lock:
            // default(TableLockLevel) is passed unchanged to Lock.
            Lock<IVirtualFileData>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockVirtualFileDataTable(TableLockLevel lockLevel)
        {
            Lock<IVirtualFileData>(lockLevel);
        }

        IQueryable<IVirtualFileMetadata> IBelriZoModelReaderBase.VirtualFileMetadatves
        {
            // The getter calls Linq on every read of VirtualFileMetadatves. A caller that composes
            // several queries can store the returned queryable in a local instead of reading the
            // property again.
            get { return Linq<IVirtualFileMetadata>();
            }
        }

        ICriteria IBelriZoModelReaderBase.VirtualFileMetadataCriteriaQuery()
        {
            // Returns a fresh criteria object from the helper on each call. Restrictions added to
            // one result are not seen by later calls.
            return Criteria<IVirtualFileMetadata>();
        }

        IReadOnlyList<IVirtualFileMetadata> IBelriZoModelReaderBase.ListVirtualFileMetadatves()
        {
            return List<IVirtualFileMetadata>();
        }

        bool IBelriZoModelReaderBase.AnyVirtualFileMetadatves()
        {
            return Any<IVirtualFileMetadata>();
        }

        long IBelriZoModelReaderBase.CountVirtualFileMetadatves()
        {
            return Count<IVirtualFileMetadata>();
        }

        IVirtualFileMetadata IBelriZoModelReaderBase.SingleVirtualFileMetadata()
        {
            return Single<IVirtualFileMetadata>();
        }

        IVirtualFileMetadata IBelriZoModelReaderBase.SingleVirtualFileMetadata(Guid id)
        {
            return Single<IVirtualFileMetadata>(id);
        }

        IVirtualFileMetadata IBelriZoModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id)
        {
            // The helper's result is returned as it stands, so how an unknown id shows up is the
            // helper's choice.
            return SingleOrDefault<IVirtualFileMetadata>(id);
        }

        IVirtualFileMetadata IBelriZoModelReaderBase.NewVirtualFileMetadata()
        {
            // As with the other New members, the object is only handed back and is not passed to
            // any writer member.
            return New<IVirtualFileMetadata>();
        }

        IVirtualFileMetadata IBelriZoModelReader.VirtualFileMetadataProxy(Guid id)
        {
            return GetProxy<IVirtualFileMetadata>(id);
        }

        /// <summary>
        /// The parameter is pinned with global:: to Pleasant.VirtualFileSystem, like the
        /// IVirtualFile and IVirtualFileData base writers above.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::Pleasant.VirtualFileSystem.IVirtualFileMetadata entity)
        {
            Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteVirtualFileMetadataById(Guid id)
        {
            DeleteById<IVirtualFileMetadata>(id);
        }

        void IBelriZoModelWriter.Create(IVirtualFileMetadata entity, Guid id)
        {
            Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(IVirtualFileMetadata entity)
        {
            CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IVirtualFileMetadata entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IVirtualFileMetadata entity)
        {
            UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IVirtualFileMetadata entity)
        {
            Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IVirtualFileMetadata entity)
        {
            SaveAndFlush(entity);
        }

        IVirtualFileMetadata IBelriZoModelWriter.Merge(IVirtualFileMetadata entity)
        {
            // Merge binds by the static type IVirtualFileMetadata and returns the helper's result
            // unchanged.
            return Merge(entity);
        }

        IVirtualFileMetadata IBelriZoModelWriter.MergeAndFlush(IVirtualFileMetadata entity)
        {
            return MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IVirtualFileMetadata entity)
        {
            DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteVirtualFileMetadataByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IVirtualFileMetadata>(id);
        }

        void IBelriZoModelWriter.LockVirtualFileMetadataTable()
        {
            Lock<IVirtualFileMetadata>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockVirtualFileMetadataTable(TableLockLevel lockLevel)
        {
            Lock<IVirtualFileMetadata>(lockLevel);
        }

        IQueryable<ITaskActionConfiguration> IBelriZoModelReaderBase.TaskActionConfigurations
        {
            // Same per-access pattern as the other queryable properties: Linq is called on each
            // get and nothing is stored.
            get { return Linq<ITaskActionConfiguration>();
            }
        }

        ICriteria IBelriZoModelReaderBase.TaskActionConfigurationCriteriaQuery()
        {
            return Criteria<ITaskActionConfiguration>();
        }

        IReadOnlyList<ITaskActionConfiguration> IBelriZoModelReaderBase.ListTaskActionConfigurations()
        {
            return List<ITaskActionConfiguration>();
        }

        bool IBelriZoModelReaderBase.AnyTaskActionConfigurations()
        {
            return Any<ITaskActionConfiguration>();
        }

        long IBelriZoModelReaderBase.CountTaskActionConfigurations()
        {
            return Count<ITaskActionConfiguration>();
        }

        ITaskActionConfiguration IBelriZoModelReaderBase.SingleTaskActionConfiguration()
        {
            return Single<ITaskActionConfiguration>();
        }

        ITaskActionConfiguration IBelriZoModelReaderBase.SingleTaskActionConfiguration(Guid id)
        {
            return Single<ITaskActionConfiguration>(id);
        }

        ITaskActionConfiguration IBelriZoModelReaderBase.SingleOrDefaultTaskActionConfiguration(Guid id)
        {
            return SingleOrDefault<ITaskActionConfiguration>(id);
        }

        ITaskActionConfiguration IBelriZoModelReaderBase.NewTaskActionConfiguration()
        {
            return New<ITaskActionConfiguration>();
        }

        ITaskActionConfiguration IBelriZoModelReader.TaskActionConfigurationProxy(Guid id)
        {
            return GetProxy<ITaskActionConfiguration>(id);
        }

        /// <summary>
        /// No member of the ITaskActionConfiguration block uses a global:: prefix. They all resolve
        /// the name the same way, through the usings and enclosing namespaces.
        /// </summary>
        void IBelriZoModelWriterBase.Create(ITaskActionConfiguration entity)
        {
            Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ITaskActionConfiguration entity)
        {
            Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ITaskActionConfiguration entity)
        {
            Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteTaskActionConfigurationById(Guid id)
        {
            DeleteById<ITaskActionConfiguration>(id);
        }

        void IBelriZoModelWriter.Create(ITaskActionConfiguration entity, Guid id)
        {
            // The caller's id is forwarded with the entity and is not compared with any id the
            // entity may already carry.
            Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITaskActionConfiguration entity)
        {
            CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITaskActionConfiguration entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ITaskActionConfiguration entity)
        {
            UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ITaskActionConfiguration entity)
        {
            Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ITaskActionConfiguration entity)
        {
            SaveAndFlush(entity);
        }

        ITaskActionConfiguration IBelriZoModelWriter.Merge(ITaskActionConfiguration entity)
        {
            return Merge(entity);
        }

        ITaskActionConfiguration IBelriZoModelWriter.MergeAndFlush(ITaskActionConfiguration entity)
        {
            return MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ITaskActionConfiguration entity)
        {
            DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteTaskActionConfigurationByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ITaskActionConfiguration>(id);
        }

        void IBelriZoModelWriter.LockTaskActionConfigurationTable()
        {
            // Default-level table lock for ITaskActionConfiguration. Pass an explicit
            // TableLockLevel through the overload below when the default is not wanted.
            Lock<ITaskActionConfiguration>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockTaskActionConfigurationTable(TableLockLevel lockLevel)
        {
            Lock<ITaskActionConfiguration>(lockLevel);
        }

        IQueryable<ITaskConfiguration> IBelriZoModelReaderBase.TaskConfigurations
        {
            // Returns the helper's queryable for ITaskConfiguration. This getter applies no
            // filter.
            get { return Linq<ITaskConfiguration>();
            }
        }

        ICriteria IBelriZoModelReaderBase.TaskConfigurationCriteriaQuery()
        {
            return Criteria<ITaskConfiguration>();
        }

        IReadOnlyList<ITaskConfiguration> IBelriZoModelReaderBase.ListTaskConfigurations()
        {
            return List<ITaskConfiguration>();
        }

        bool IBelriZoModelReaderBase.AnyTaskConfigurations()
        {
            return Any<ITaskConfiguration>();
        }

        long IBelriZoModelReaderBase.CountTaskConfigurations()
        {
            return Count<ITaskConfiguration>();
        }

        ITaskConfiguration IBelriZoModelReaderBase.SingleTaskConfiguration()
        {
            return Single<ITaskConfiguration>();
        }

        ITaskConfiguration IBelriZoModelReaderBase.SingleTaskConfiguration(Guid id)
        {
            return Single<ITaskConfiguration>(id);
        }

        ITaskConfiguration IBelriZoModelReaderBase.SingleOrDefaultTaskConfiguration(Guid id)
        {
            return SingleOrDefault<ITaskConfiguration>(id);
        }

        ITaskConfiguration IBelriZoModelReaderBase.NewTaskConfiguration()
        {
            return New<ITaskConfiguration>();
        }

        ITaskConfiguration IBelriZoModelReader.TaskConfigurationProxy(Guid id)
        {
            // Code that holds only IBelriZoModelReaderBase cannot reach this proxy member.
            return GetProxy<ITaskConfiguration>(id);
        }

        void IBelriZoModelWriterBase.Create(ITaskConfiguration entity)
        {
            Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ITaskConfiguration entity)
        {
            Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ITaskConfiguration entity)
        {
            Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteTaskConfigurationById(Guid id)
        {
            // Deletes by id through the DeleteById helper. The explicit type argument is required
            // because the Guid alone gives the compiler nothing to infer from.
            DeleteById<ITaskConfiguration>(id);
        }

        void IBelriZoModelWriter.Create(ITaskConfiguration entity, Guid id)
        {
            Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITaskConfiguration entity)
        {
            CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITaskConfiguration entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ITaskConfiguration entity)
        {
            UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ITaskConfiguration entity)
        {
            Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ITaskConfiguration entity)
        {
            SaveAndFlush(entity);
        }

        ITaskConfiguration IBelriZoModelWriter.Merge(ITaskConfiguration entity)
        {
            return Merge(entity);
        }

        ITaskConfiguration IBelriZoModelWriter.MergeAndFlush(ITaskConfiguration entity)
        {
            return MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ITaskConfiguration entity)
        {
            DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteTaskConfigurationByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ITaskConfiguration>(id);
        }

        void IBelriZoModelWriter.LockTaskConfigurationTable()
        {
            Lock<ITaskConfiguration>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockTaskConfigurationTable(TableLockLevel lockLevel)
        {
            Lock<ITaskConfiguration>(lockLevel);
        }

        IQueryable<ITaskExecutionLock> IBelriZoModelReaderBase.TaskExecutionLocks
        {
            // Each get calls Linq for ITaskExecutionLock again, with nothing cached.
            get { return Linq<ITaskExecutionLock>();
            }
        }

        ICriteria IBelriZoModelReaderBase.TaskExecutionLockCriteriaQuery()
        {
            return Criteria<ITaskExecutionLock>();
        }

        IReadOnlyList<ITaskExecutionLock> IBelriZoModelReaderBase.ListTaskExecutionLocks()
        {
            return List<ITaskExecutionLock>();
        }

        bool IBelriZoModelReaderBase.AnyTaskExecutionLocks()
        {
            return Any<ITaskExecutionLock>();
        }

        long IBelriZoModelReaderBase.CountTaskExecutionLocks()
        {
            return Count<ITaskExecutionLock>();
        }

        ITaskExecutionLock IBelriZoModelReaderBase.SingleTaskExecutionLock()
        {
            return Single<ITaskExecutionLock>();
        }

        ITaskExecutionLock IBelriZoModelReaderBase.SingleTaskExecutionLock(Guid id)
        {
            return Single<ITaskExecutionLock>(id);
        }

        ITaskExecutionLock IBelriZoModelReaderBase.SingleOrDefaultTaskExecutionLock(Guid id)
        {
            return SingleOrDefault<ITaskExecutionLock>(id);
        }

        ITaskExecutionLock IBelriZoModelReaderBase.NewTaskExecutionLock()
        {
            return New<ITaskExecutionLock>();
        }

        ITaskExecutionLock IBelriZoModelReader.TaskExecutionLockProxy(Guid id)
        {
            // Only the id and the type argument go to GetProxy, so no existence check happens in
            // this wrapper.
            return GetProxy<ITaskExecutionLock>(id);
        }

        void IBelriZoModelWriterBase.Create(ITaskExecutionLock entity)
        {
            // Create binds to the helper through the static type ITaskExecutionLock; as above, the
            // simple name cannot reach this explicit member, so there is no recursion.
            Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ITaskExecutionLock entity)
        {
            Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ITaskExecutionLock entity)
        {
            Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteTaskExecutionLockById(Guid id)
        {
            DeleteById<ITaskExecutionLock>(id);
        }

        void IBelriZoModelWriter.Create(ITaskExecutionLock entity, Guid id)
        {
            Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITaskExecutionLock entity)
        {
            CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITaskExecutionLock entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ITaskExecutionLock entity)
        {
            UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ITaskExecutionLock entity)
        {
            Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ITaskExecutionLock entity)
        {
            SaveAndFlush(entity);
        }

        ITaskExecutionLock IBelriZoModelWriter.Merge(ITaskExecutionLock entity)
        {
            return Merge(entity);
        }

        ITaskExecutionLock IBelriZoModelWriter.MergeAndFlush(ITaskExecutionLock entity)
        {
            return MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ITaskExecutionLock entity)
        {
            DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteTaskExecutionLockByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ITaskExecutionLock>(id);
        }

        void IBelriZoModelWriter.LockTaskExecutionLockTable()
        {
            // Default-level lock for ITaskExecutionLock, forwarded in the same way as the other
            // entity types.
            Lock<ITaskExecutionLock>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockTaskExecutionLockTable(TableLockLevel lockLevel)
        {
            Lock<ITaskExecutionLock>(lockLevel);
        }

        IQueryable<ITaskExecutionLog> IBelriZoModelReaderBase.TaskExecutionLogs
        {
            // Returns the helper's queryable for ITaskExecutionLog without composing any filter
            // onto it.
            get { return Linq<ITaskExecutionLog>();
            }
        }

        ICriteria IBelriZoModelReaderBase.TaskExecutionLogCriteriaQuery()
        {
            return Criteria<ITaskExecutionLog>();
        }

        IReadOnlyList<ITaskExecutionLog> IBelriZoModelReaderBase.ListTaskExecutionLogs()
        {
            return List<ITaskExecutionLog>();
        }

        bool IBelriZoModelReaderBase.AnyTaskExecutionLogs()
        {
            return Any<ITaskExecutionLog>();
        }

        long IBelriZoModelReaderBase.CountTaskExecutionLogs()
        {
            return Count<ITaskExecutionLog>();
        }

        ITaskExecutionLog IBelriZoModelReaderBase.SingleTaskExecutionLog()
        {
            // No id or filter is passed; which row is the single one is decided by the helper.
            return Single<ITaskExecutionLog>();
        }

        ITaskExecutionLog IBelriZoModelReaderBase.SingleTaskExecutionLog(Guid id)
        {
            return Single<ITaskExecutionLog>(id);
        }

        ITaskExecutionLog IBelriZoModelReaderBase.SingleOrDefaultTaskExecutionLog(Guid id)
        {
            return SingleOrDefault<ITaskExecutionLog>(id);
        }

        ITaskExecutionLog IBelriZoModelReaderBase.NewTaskExecutionLog()
        {
            // The new ITaskExecutionLog is returned without being passed to Create, Save or Merge
            // here.
            return New<ITaskExecutionLog>();
        }

        ITaskExecutionLog IBelriZoModelReader.TaskExecutionLogProxy(Guid id)
        {
            return GetProxy<ITaskExecutionLog>(id);
        }

        void IBelriZoModelWriterBase.Create(ITaskExecutionLog entity)
        {
            Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ITaskExecutionLog entity)
        {
            Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ITaskExecutionLog entity)
        {
            Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteTaskExecutionLogById(Guid id)
        {
            DeleteById<ITaskExecutionLog>(id);
        }

        void IBelriZoModelWriter.Create(ITaskExecutionLog entity, Guid id)
        {
            Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITaskExecutionLog entity)
        {
            CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITaskExecutionLog entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ITaskExecutionLog entity)
        {
            UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ITaskExecutionLog entity)
        {
            Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ITaskExecutionLog entity)
        {
            SaveAndFlush(entity);
        }

        ITaskExecutionLog IBelriZoModelWriter.Merge(ITaskExecutionLog entity)
        {
            // Returns the helper's merged instance; the argument itself is not updated by this
            // wrapper.
            return Merge(entity);
        }

        ITaskExecutionLog IBelriZoModelWriter.MergeAndFlush(ITaskExecutionLog entity)
        {
            return MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ITaskExecutionLog entity)
        {
            DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteTaskExecutionLogByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<ITaskExecutionLog>(id);
        }

        void IBelriZoModelWriter.LockTaskExecutionLogTable()
        {
            Lock<ITaskExecutionLog>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockTaskExecutionLogTable(TableLockLevel lockLevel)
        {
            Lock<ITaskExecutionLog>(lockLevel);
        }

        IQueryable<ITemplate> IBelriZoModelReaderBase.Templates
        {
            // Each read of Templates calls Linq<ITemplate> again.
            get { return Linq<ITemplate>();
            }
        }

        ICriteria IBelriZoModelReaderBase.TemplateCriteriaQuery()
        {
            return Criteria<ITemplate>();
        }

        IReadOnlyList<ITemplate> IBelriZoModelReaderBase.ListTemplates()
        {
            return List<ITemplate>();
        }

        bool IBelriZoModelReaderBase.AnyTemplates()
        {
            return Any<ITemplate>();
        }

        long IBelriZoModelReaderBase.CountTemplates()
        {
            return Count<ITemplate>();
        }

        ITemplate IBelriZoModelReaderBase.SingleTemplate()
        {
            return Single<ITemplate>();
        }

        ITemplate IBelriZoModelReaderBase.SingleTemplate(Guid id)
        {
            return Single<ITemplate>(id);
        }

        ITemplate IBelriZoModelReaderBase.SingleOrDefaultTemplate(Guid id)
        {
            return SingleOrDefault<ITemplate>(id);
        }

        ITemplate IBelriZoModelReaderBase.NewTemplate()
        {
            return New<ITemplate>();
        }

        ITemplate IBelriZoModelReader.TemplateProxy(Guid id)
        {
            return GetProxy<ITemplate>(id);
        }

        /// <summary>
        /// The global:: prefix pins this parameter to Pleasant.Templating.ITemplate, while the
        /// IBelriZoModelWriter members of this block name ITemplate unqualified.
        /// </summary>
        void IBelriZoModelWriterBase.Create(global::Pleasant.Templating.ITemplate entity)
        {
            Create(entity);
        }

        void IBelriZoModelWriterBase.Update(global::Pleasant.Templating.ITemplate entity)
        {
            Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(global::Pleasant.Templating.ITemplate entity)
        {
            Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteTemplateById(Guid id)
        {
            DeleteById<ITemplate>(id);
        }

        void IBelriZoModelWriter.Create(ITemplate entity, Guid id)
        {
            Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITemplate entity)
        {
            CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ITemplate entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ITemplate entity)
        {
            UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ITemplate entity)
        {
            Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ITemplate entity)
        {
            SaveAndFlush(entity);
        }

        ITemplate IBelriZoModelWriter.Merge(ITemplate entity)
        {
            return Merge(entity);
        }

        ITemplate IBelriZoModelWriter.MergeAndFlush(ITemplate entity)
        {
            return MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ITemplate entity)
        {
            DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteTemplateByIdAndFlush(Guid id)
        {
            // Final id-only delete. The explicit ITemplate type argument is all that routes this
            // Guid to the ITemplate helper.
            DeleteByIdAndFlush<ITemplate>(id);
        }
    }
}
