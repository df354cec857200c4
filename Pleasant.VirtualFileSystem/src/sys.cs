/*
 * Connects the virtual file system model to the typed session infrastructure and also offers a
 * wrapper over an existing DataRepository. A sealed factory derives from TypedSessionFactory,
 * supplies the model information and the concrete session, writer and stateless writer objects,
 * and forwards its explicit interface methods to the base class so callers receive the
 * model-specific interfaces. Extension methods on TypeMappingCollection register that factory with
 * a configuration, which is either built by a caller-supplied delegate from a fresh builder or
 * passed in ready-made. A separate wrapper implements the writer interface for four entity types
 * by forwarding query and persistence calls to a DataRepository it holds. A DataRepository
 * extension method creates that wrapper.
 */
using MelveTec;
using MelveTec.Typed;
using Pleasant.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using NHibernate;
using NHibernate.Criterion;

namespace Pleasant.VirtualFileSystem
{
    /// <summary>
    /// Generated session factory.
    /// </summary>
    internal sealed class VirtualFileSystemModelSessionFactory : TypedSessionFactory<IVirtualFileSystemModelSession, IVirtualFileSystemModelReader, IVirtualFileSystemModelWriter, IVirtualFileSystemModelStatelessReader, IVirtualFileSystemModelStatelessWriter>, IVirtualFileSystemModelSessionFactory
    {
        /// <summary>
        /// All setup is handed to the base class. This type keeps no fields of its own, so its
        /// behaviour comes entirely from the overrides and forwarding methods below.
        /// </summary>
        public VirtualFileSystemModelSessionFactory(TypedSessionFactoryServices services, VirtualFileSystemModelSessionFactoryConfiguration configuration)
            : base(services, configuration)
        {
        }

        /// <summary>
        /// The base class declares this member. Each read calls
        /// VirtualFileSystemModelHelper.GetModelInfo again instead of storing a result here, so any
        /// caching is up to the helper.
        /// </summary>
        protected override SelviTia.Support.ModelInformation ModelInformation
        {
            get { return VirtualFileSystemModelHelper.GetModelInfo(); }
        }

        /// <summary>
        /// Factory hook: the base class builds the context and this method only wraps it in the
        /// concrete session type for this model.
        /// </summary>
        protected override IVirtualFileSystemModelSession CreateModelSession(TypedSessionContext context)
        {
            return new VirtualFileSystemModelSession(context);
        }

        /// <summary>
        /// Writer hook. The context arrives from the base class, and the concrete writer is
        /// returned behind the model interface.
        /// </summary>
        protected override IVirtualFileSystemModelWriter CreateModelWriterImplementation(TypedWriterContext context)
        {
            return new VirtualFileSystemModelWriter(context);
        }

        /// <summary>
        /// Stateless writer hook. It follows the same pattern as the writer hook above, but with
        /// the stateless context type.
        /// </summary>
        protected override IVirtualFileSystemModelStatelessWriter CreateModelStatelessWriterImplementation(TypedStatelessWriterContext context)
        {
            return new VirtualFileSystemModelStatelessWriter(context);
        }

        /// <summary>
        /// This is an explicit implementation, so it is reachable only through an
        /// IVirtualFileSystemModelSessionFactory reference. base.CreateSession already returns the
        /// typed session that the generic base was closed over, so no cast is needed.
        /// </summary>
        IVirtualFileSystemModelSession IVirtualFileSystemModelSessionFactory.CreateSession()
        {
            return base.CreateSession();
        }

        IVirtualFileSystemModelReader IVirtualFileSystemModelSessionFactory.CreateReader()
        {
            return base.CreateReader();
        }

        /// <summary>
        /// The isolation level is passed through unchanged. The parameterless overload above leaves
        /// the choice of level to the base class.
        /// </summary>
        IVirtualFileSystemModelReader IVirtualFileSystemModelSessionFactory.CreateReader(IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IVirtualFileSystemModelWriter IVirtualFileSystemModelSessionFactory.CreateWriter()
        {
            return base.CreateWriter();
        }

        IVirtualFileSystemModelWriter IVirtualFileSystemModelSessionFactory.CreateWriter(IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        /// <summary>
        /// Stateless readers come straight from the base class, because this type overrides no hook
        /// for them.
        /// </summary>
        IVirtualFileSystemModelStatelessReader IVirtualFileSystemModelSessionFactory.CreateStatelessReader()
        {
            return base.CreateStatelessReader();
        }

        IVirtualFileSystemModelStatelessReader IVirtualFileSystemModelSessionFactory.CreateStatelessReader(IsolationLevel isolationLevel)
        {
            return base.CreateStatelessReader(isolationLevel);
        }

        IVirtualFileSystemModelStatelessWriter IVirtualFileSystemModelSessionFactory.CreateStatelessWriter()
        {
            return base.CreateStatelessWriter();
        }

        /// <summary>
        /// This is the last forwarding method. Every Create method on the interface maps one-to-one
        /// onto the base method with the same arguments.
        /// </summary>
        IVirtualFileSystemModelStatelessWriter IVirtualFileSystemModelSessionFactory.CreateStatelessWriter(IsolationLevel isolationLevel)
        {
            return base.CreateStatelessWriter(isolationLevel);
        }
    }

    /// <summary>
    /// The class adds no members, so every setting comes from TypedSessionFactoryConfiguration. It
    /// exists to give this model its own configuration type for registration.
    /// </summary>
    public sealed class VirtualFileSystemModelSessionFactoryConfiguration : TypedSessionFactoryConfiguration
    {
    }

    /// <summary>
    /// Closes the generic builder over this model's configuration type. As a result, the delegate
    /// in RegisterVirtualFileSystemModel receives a model-specific builder.
    /// </summary>
    public sealed class VirtualFileSystemModelSessionFactoryConfigurationBuilder
        : TypedSessionFactoryConfigurationBuilder<VirtualFileSystemModelSessionFactoryConfiguration>
    {
    }

    /// <summary>
    /// Registration entry points. Both overloads end in the same private Register method, so they
    /// differ only in how the configuration is obtained.
    /// </summary>
    public static class VirtualFileSystemModelTypeMappingExtensions
    {
        public static void RegisterVirtualFileSystemModel(
            this TypeMappingCollection typeMappings,
            Func<VirtualFileSystemModelSessionFactoryConfigurationBuilder, VirtualFileSystemModelSessionFactoryConfiguration> configBuilder)
        {
            // A null delegate is rejected before any builder is created. The configuration the
            // delegate returns is passed on without a check here.
            if (configBuilder == null) throw new ArgumentNullException("configBuilder");
            // A new builder is created on each call, so two registrations never share builder
            // state.
            Register(typeMappings, configBuilder(new VirtualFileSystemModelSessionFactoryConfigurationBuilder()));
        }

        /// <summary>
        /// This overload takes a finished configuration and makes no null check of its own. A null
        /// value goes on to the registration generator as it is.
        /// </summary>
        public static void RegisterVirtualFileSystemModel(
            this TypeMappingCollection typeMappings,
            VirtualFileSystemModelSessionFactoryConfiguration configuration)
        {
            Register(typeMappings, configuration);
        }

        private static void Register(
            TypeMappingCollection typeMappings,
            VirtualFileSystemModelSessionFactoryConfiguration configuration)
        {
            // The generic argument is the internal factory type, so public callers register the
            // model without being able to name that class.
            TypedSessionFactoryRegistrationGenerator.Register<VirtualFileSystemModelSessionFactory>(typeMappings, configuration);
        }
    }

    /// <summary>
    /// Inject this type to get read capabilities.
    /// </summary>
    [Injectable(InjectableCardinality.ExactlyOne)]
    public interface IVirtualFileSystemModelReader
        : IReader, IVirtualFileSystemModelReaderBase
    {
        /// <summary>
        /// The proxy methods sit on this interface, not on IVirtualFileSystemModelReaderBase. The
        /// wrapper below implements them as IVirtualFileSystemModelReader members that map to the
        /// repository's GetProxy.
        /// </summary>
        IVirtualDirectory VirtualDirectoryProxy(Guid id);

        IVirtualFile VirtualFileProxy(Guid id);

        IVirtualFileData VirtualFileDataProxy(Guid id);

        IVirtualFileMetadata VirtualFileMetadataProxy(Guid id);
    }

    /// <summary>
    /// Internal type used for transition from DataRepository to typed factories. Delete this type from the project once the repository wrapping isn't
    /// needed anymore.
    /// </summary>
    [Obsolete("Inject the typed repository factory directly.")]
    internal sealed class DataRepositoryVirtualFileSystemModelWriter : IVirtualFileSystemModelWriter
    {
        /// <summary>
        /// The repository is the only state the wrapper holds. Every entity operation and
        /// transaction property is read from it at call time.
        /// </summary>
        private readonly DataRepository _repo;

        public DataRepositoryVirtualFileSystemModelWriter(DataRepository repo)
        {
            // Rejecting null here means that no later member has to guard against a missing
            // repository.
            if (repo == null)
                throw new ArgumentNullException("repo");

            _repo = repo;
        }

        IDictionary<object, object> IReaderBase.Cache
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// This reports the repository's current value as it stands. The nullable type leaves room
        /// for the repository to report no level.
        /// </summary>
        IsolationLevel? IReaderBase.TransactionIsolationLevel
        {
            get { return _repo.TransactionIsolationLevel; }
        }

        /// <summary>
        /// The plain query string is forwarded to Hql with no mode or parameters.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery)
        {
            return _repo.Hql(hqlQuery);
        }

        /// <summary>
        /// Argument order differs between the two sides: the interface takes the query before the
        /// mode, while the repository's Hql takes the mode first. The swap here must be kept if
        /// either signature changes.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
        {
            return _repo.Hql(mode, hqlQuery, parameters);
        }

        /// <summary>
        /// The same order swap applies as in the overload above, but here named QueryParam values
        /// replace positional objects.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
        {
            return _repo.Hql(mode, hqlQuery, namedParameters);
        }

        /// <summary>
        /// The exception is thrown every time. The message states that the transaction belongs to
        /// the TransactionDataScope or to whoever created it, not to this wrapper.
        /// </summary>
        void IWriterBase.Commit()
        {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using " +
                "the DataRepository wrapper.");
        }

        int IWriter.HqlDelete(string hqlQuery)
        {
            _repo.DeleteUsingHql(hqlQuery);
            return 0; // (data repository doesn't return a number).
        }

        /// <summary>
        /// Pending changes are pushed through the repository. Committing them stays with the
        /// transaction's owner, because Commit and FlushAndCommit here both throw.
        /// </summary>
        void IWriter.Flush()
        {
            _repo.Flush();
        }

        /// <summary>
        /// This throws before any flush takes place, so calling it leaves pending changes exactly
        /// as they were.
        /// </summary>
        void IWriter.FlushAndCommit()
        {
            throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using " +
                "the DataRepository wrapper.");
        }

        void IDisposable.Dispose()
        {
            // Intentionally left blank. Dispose is managed by the parent.
        }

        #region VirtualDirectory methods

        /// <summary>
        /// Each get calls _repo.Linq again rather than keeping a queryable in a field.
        /// </summary>
        IQueryable<IVirtualDirectory> IVirtualFileSystemModelReaderBase.VirtualDirectories
        {
            get { return _repo.Linq<IVirtualDirectory>(); }
        }

        /// <summary>
        /// Criteria queries come from the repository typed to the entity interface. The four entity
        /// regions follow this same pattern.
        /// </summary>
        ICriteria IVirtualFileSystemModelReaderBase.VirtualDirectoryCriteriaQuery()
        {
            return _repo.Criteria<IVirtualDirectory>();
        }

        /// <summary>
        /// ReadOnlyCollection wraps the list returned by the repository without copying it. The
        /// wrapper keeps no reference to that list, so callers see a fixed snapshot.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<IVirtualDirectory> IVirtualFileSystemModelReaderBase.ListVirtualDirectories()
        {
            return new ReadOnlyCollection<IVirtualDirectory>(_repo.List<IVirtualDirectory>());
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualDirectories()
        {
            return _repo.Any<IVirtualDirectory>();
        }

        /// <summary>
        /// The count is a long, matching the repository's Count. Callers that store it in an int
        /// must handle larger values themselves.
        /// </summary>
        long IVirtualFileSystemModelReaderBase.CountVirtualDirectories()
        {
            return _repo.Count<IVirtualDirectory>();
        }

        /// <summary>
        /// No id or filter is applied, so this asks the repository for the single row of the whole
        /// type. What happens with zero or several rows is decided by the repository.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory()
        {
            return _repo.Single<IVirtualDirectory>();
        }

        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleVirtualDirectory(Guid id)
        {
            // The lookup goes through Single, so an id that matches no row is handled by Single
            // and never turns into a new unsaved entity.
            return _repo.Single<IVirtualDirectory>(id);
        }

        /// <summary>
        /// Use this rather than SingleVirtualDirectory(Guid) when an absent id is expected. The
        /// missing case is then left to the repository's SingleOrDefault handling.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualDirectory(Guid id)
        {
            return _repo.SingleOrDefault<IVirtualDirectory>(id);
        }

        IVirtualDirectory IVirtualFileSystemModelReaderBase.NewVirtualDirectory()
        {
            return _repo.New<IVirtualDirectory>();
        }

        /// <summary>
        /// This is the reader-interface proxy described above. Unlike the Single lookups, it goes
        /// through GetProxy rather than a query.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelReader.VirtualDirectoryProxy(Guid id)
        {
            return _repo.GetProxy<IVirtualDirectory>(id);
        }

        /// <summary>
        /// The Create, Update and Delete overloads are chosen by the entity's static type. Passing
        /// an IVirtualDirectory picks this one, and passing an IVirtualFile picks the matching
        /// method in the next region.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.Create(IVirtualDirectory entity)
        {
            _repo.Create(entity);
        }

        void IVirtualFileSystemModelWriterBase.Update(IVirtualDirectory entity)
        {
            _repo.Update(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(IVirtualDirectory entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// This takes two repository steps: the row is loaded with Single, and then that instance
        /// is deleted. An id with no row is dealt with by Single, so Delete is never reached with
        /// an entity that was not loaded.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualDirectoryById(Guid id)
        {
            var entity = _repo.Single<IVirtualDirectory>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// The caller chooses the identifier here instead of leaving it to the repository.
        /// </summary>
        void IVirtualFileSystemModelWriter.Create(IVirtualDirectory entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        /// <summary>
        /// The create and the flush happen in one repository call, unlike the delete-by-id variants
        /// below, which are built from separate calls.
        /// </summary>
        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualDirectory entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualDirectory entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualDirectory entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(IVirtualDirectory entity)
        {
            _repo.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualDirectory entity)
        {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// The entity that comes back is whatever the repository's Merge yields, and it need not be
        /// the same object as the argument.
        /// </summary>
        IVirtualDirectory IVirtualFileSystemModelWriter.Merge(IVirtualDirectory entity)
        {
            return _repo.Merge(entity);
        }

        IVirtualDirectory IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualDirectory entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualDirectory entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// This is built from Single, Delete and Flush rather than DeleteAndFlush. Because Flush
        /// takes no entity, every change pending in the repository is flushed, not only this
        /// delete.
        /// </summary>
        void IVirtualFileSystemModelWriter.DeleteVirtualDirectoryByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IVirtualDirectory>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// With no level given, the repository's default lock level applies. The overload below
        /// lets the caller choose a TableLockLevel.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualDirectoryTable()
        {
            _repo.Lock<IVirtualDirectory>();
        }

        void IVirtualFileSystemModelWriter.LockVirtualDirectoryTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IVirtualDirectory>(lockLevel);
        }

        #endregion

        #region VirtualFile methods

        /// <summary>
        /// The member names in this region keep the interface's spelling, such as VirtualFilves.
        /// They must match IVirtualFileSystemModelReaderBase exactly for the explicit
        /// implementations to compile.
        /// </summary>
        IQueryable<IVirtualFile> IVirtualFileSystemModelReaderBase.VirtualFilves
        {
            get { return _repo.Linq<IVirtualFile>(); }
        }

        ICriteria IVirtualFileSystemModelReaderBase.VirtualFileCriteriaQuery()
        {
            return _repo.Criteria<IVirtualFile>();
        }

        System.Collections.Generic.IReadOnlyList<IVirtualFile> IVirtualFileSystemModelReaderBase.ListVirtualFilves()
        {
            return new ReadOnlyCollection<IVirtualFile>(_repo.List<IVirtualFile>());
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualFilves()
        {
            return _repo.Any<IVirtualFile>();
        }

        long IVirtualFileSystemModelReaderBase.CountVirtualFilves()
        {
            return _repo.Count<IVirtualFile>();
        }

        IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile()
        {
            return _repo.Single<IVirtualFile>();
        }

        /// <summary>
        /// The behaviour is the same as the directory lookup by id, but for IVirtualFile.
        /// </summary>
        IVirtualFile IVirtualFileSystemModelReaderBase.SingleVirtualFile(Guid id)
        {
            // The lookup goes through Single, so an id that matches no row is handled by Single
            // and never turns into a new unsaved entity.
            return _repo.Single<IVirtualFile>(id);
        }

        IVirtualFile IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFile(Guid id)
        {
            return _repo.SingleOrDefault<IVirtualFile>(id);
        }

        IVirtualFile IVirtualFileSystemModelReaderBase.NewVirtualFile()
        {
            return _repo.New<IVirtualFile>();
        }

        IVirtualFile IVirtualFileSystemModelReader.VirtualFileProxy(Guid id)
        {
            return _repo.GetProxy<IVirtualFile>(id);
        }

        void IVirtualFileSystemModelWriterBase.Create(IVirtualFile entity)
        {
            _repo.Create(entity);
        }

        void IVirtualFileSystemModelWriterBase.Update(IVirtualFile entity)
        {
            _repo.Update(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(IVirtualFile entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// As with directories, the row is loaded first and then deleted, and nothing is flushed
        /// here. The ...AndFlush variant below adds the flush.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileById(Guid id)
        {
            var entity = _repo.Single<IVirtualFile>(id);
            _repo.Delete(entity);
        }

        void IVirtualFileSystemModelWriter.Create(IVirtualFile entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFile entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFile entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualFile entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(IVirtualFile entity)
        {
            _repo.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualFile entity)
        {
            _repo.SaveAndFlush(entity);
        }

        IVirtualFile IVirtualFileSystemModelWriter.Merge(IVirtualFile entity)
        {
            return _repo.Merge(entity);
        }

        IVirtualFile IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualFile entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualFile entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Single, Delete and Flush run in this order. Flush follows Delete so that the removal is
        /// included in the flushed changes, together with anything else pending.
        /// </summary>
        void IVirtualFileSystemModelWriter.DeleteVirtualFileByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IVirtualFile>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileTable()
        {
            _repo.Lock<IVirtualFile>();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IVirtualFile>(lockLevel);
        }

        #endregion

        #region VirtualFileData methods

        /// <summary>
        /// These are the VirtualFileData counterparts of the directory members. The property name
        /// again follows the interface's spelling.
        /// </summary>
        IQueryable<IVirtualFileData> IVirtualFileSystemModelReaderBase.VirtualFileDatves
        {
            get { return _repo.Linq<IVirtualFileData>(); }
        }

        ICriteria IVirtualFileSystemModelReaderBase.VirtualFileDataCriteriaQuery()
        {
            return _repo.Criteria<IVirtualFileData>();
        }

        /// <summary>
        /// As for directories, the repository's list is wrapped read-only and not copied.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<IVirtualFileData> IVirtualFileSystemModelReaderBase.ListVirtualFileDatves()
        {
            return new ReadOnlyCollection<IVirtualFileData>(_repo.List<IVirtualFileData>());
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualFileDatves()
        {
            return _repo.Any<IVirtualFileData>();
        }

        long IVirtualFileSystemModelReaderBase.CountVirtualFileDatves()
        {
            return _repo.Count<IVirtualFileData>();
        }

        IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData()
        {
            return _repo.Single<IVirtualFileData>();
        }

        IVirtualFileData IVirtualFileSystemModelReaderBase.SingleVirtualFileData(Guid id)
        {
            // The lookup goes through Single, so an id that matches no row is handled by Single
            // and never turns into a new unsaved entity.
            return _repo.Single<IVirtualFileData>(id);
        }

        IVirtualFileData IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileData(Guid id)
        {
            return _repo.SingleOrDefault<IVirtualFileData>(id);
        }

        IVirtualFileData IVirtualFileSystemModelReaderBase.NewVirtualFileData()
        {
            return _repo.New<IVirtualFileData>();
        }

        IVirtualFileData IVirtualFileSystemModelReader.VirtualFileDataProxy(Guid id)
        {
            return _repo.GetProxy<IVirtualFileData>(id);
        }

        void IVirtualFileSystemModelWriterBase.Create(IVirtualFileData entity)
        {
            _repo.Create(entity);
        }

        void IVirtualFileSystemModelWriterBase.Update(IVirtualFileData entity)
        {
            _repo.Update(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(IVirtualFileData entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// The row is loaded, then deleted and left pending. A Flush call or the transaction's
        /// owner has to push it out.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileDataById(Guid id)
        {
            var entity = _repo.Single<IVirtualFileData>(id);
            _repo.Delete(entity);
        }

        void IVirtualFileSystemModelWriter.Create(IVirtualFileData entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileData entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileData entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualFileData entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(IVirtualFileData entity)
        {
            _repo.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualFileData entity)
        {
            _repo.SaveAndFlush(entity);
        }

        IVirtualFileData IVirtualFileSystemModelWriter.Merge(IVirtualFileData entity)
        {
            return _repo.Merge(entity);
        }

        IVirtualFileData IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualFileData entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualFileData entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// This has the same three-step sequence as the other delete-by-id-and-flush methods, and
        /// it flushes every pending change in the repository.
        /// </summary>
        void IVirtualFileSystemModelWriter.DeleteVirtualFileDataByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IVirtualFileData>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileDataTable()
        {
            _repo.Lock<IVirtualFileData>();
        }

        /// <summary>
        /// The caller-chosen TableLockLevel is passed unchanged to the repository's Lock for
        /// IVirtualFileData.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualFileDataTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IVirtualFileData>(lockLevel);
        }

        #endregion

        #region VirtualFileMetadata methods

        /// <summary>
        /// This region covers the fourth and last entity type, VirtualFileMetadata. Its members
        /// mirror the three regions above one for one.
        /// </summary>
        IQueryable<IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.VirtualFileMetadatves
        {
            get { return _repo.Linq<IVirtualFileMetadata>(); }
        }

        ICriteria IVirtualFileSystemModelReaderBase.VirtualFileMetadataCriteriaQuery()
        {
            return _repo.Criteria<IVirtualFileMetadata>();
        }

        System.Collections.Generic.IReadOnlyList<IVirtualFileMetadata> IVirtualFileSystemModelReaderBase.ListVirtualFileMetadatves()
        {
            return new ReadOnlyCollection<IVirtualFileMetadata>(_repo.List<IVirtualFileMetadata>());
        }

        bool IVirtualFileSystemModelReaderBase.AnyVirtualFileMetadatves()
        {
            return _repo.Any<IVirtualFileMetadata>();
        }

        long IVirtualFileSystemModelReaderBase.CountVirtualFileMetadatves()
        {
            return _repo.Count<IVirtualFileMetadata>();
        }

        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata()
        {
            return _repo.Single<IVirtualFileMetadata>();
        }

        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleVirtualFileMetadata(Guid id)
        {
            // The lookup goes through Single, so an id that matches no row is handled by Single
            // and never turns into a new unsaved entity.
            return _repo.Single<IVirtualFileMetadata>(id);
        }

        /// <summary>
        /// This is the missing-id-tolerant lookup for metadata, with the same split from
        /// SingleVirtualFileMetadata(Guid) as for the other types.
        /// </summary>
        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.SingleOrDefaultVirtualFileMetadata(Guid id)
        {
            return _repo.SingleOrDefault<IVirtualFileMetadata>(id);
        }

        IVirtualFileMetadata IVirtualFileSystemModelReaderBase.NewVirtualFileMetadata()
        {
            return _repo.New<IVirtualFileMetadata>();
        }

        IVirtualFileMetadata IVirtualFileSystemModelReader.VirtualFileMetadataProxy(Guid id)
        {
            return _repo.GetProxy<IVirtualFileMetadata>(id);
        }

        void IVirtualFileSystemModelWriterBase.Create(IVirtualFileMetadata entity)
        {
            _repo.Create(entity);
        }

        void IVirtualFileSystemModelWriterBase.Update(IVirtualFileMetadata entity)
        {
            _repo.Update(entity);
        }

        void IVirtualFileSystemModelWriterBase.Delete(IVirtualFileMetadata entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// The metadata row is loaded by id and then deleted, with no flush.
        /// </summary>
        void IVirtualFileSystemModelWriterBase.DeleteVirtualFileMetadataById(Guid id)
        {
            var entity = _repo.Single<IVirtualFileMetadata>(id);
            _repo.Delete(entity);
        }

        void IVirtualFileSystemModelWriter.Create(IVirtualFileMetadata entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileMetadata entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.CreateAndFlush(IVirtualFileMetadata entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IVirtualFileSystemModelWriter.UpdateAndFlush(IVirtualFileMetadata entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.Save(IVirtualFileMetadata entity)
        {
            _repo.Save(entity);
        }

        void IVirtualFileSystemModelWriter.SaveAndFlush(IVirtualFileMetadata entity)
        {
            _repo.SaveAndFlush(entity);
        }

        IVirtualFileMetadata IVirtualFileSystemModelWriter.Merge(IVirtualFileMetadata entity)
        {
            return _repo.Merge(entity);
        }

        /// <summary>
        /// The merged result from the repository is returned after the flush, and it need not be
        /// the same object that was passed in.
        /// </summary>
        IVirtualFileMetadata IVirtualFileSystemModelWriter.MergeAndFlush(IVirtualFileMetadata entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IVirtualFileSystemModelWriter.DeleteAndFlush(IVirtualFileMetadata entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Single, Delete and Flush run in that order. The final Flush is not limited to this
        /// entity.
        /// </summary>
        void IVirtualFileSystemModelWriter.DeleteVirtualFileMetadataByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IVirtualFileMetadata>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable()
        {
            _repo.Lock<IVirtualFileMetadata>();
        }

        /// <summary>
        /// Table lock with an explicit level for metadata. It is the counterpart of the other three
        /// types' locks.
        /// </summary>
        void IVirtualFileSystemModelWriter.LockVirtualFileMetadataTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IVirtualFileMetadata>(lockLevel);
        }

        #endregion
    }

    /// <summary>
    /// Extension point that turns an existing DataRepository into the typed writer interface.
    /// </summary>
    public static class DataRepostoryExtensions
    {
        /// <summary>
        /// Internal extension method (for testing) used to wrap a data repository and expose the same interface as the typed sessions.
        /// Please inject a typed repository directly instead using this method.
        /// </summary>
        [Obsolete("Inject the typed repository factory directly.")]
        public static IVirtualFileSystemModelWriter CreateVirtualFileSystemModelWriter(this DataRepository repo)
        {
            // This check runs before the wrapper's own check, so a null repository fails at the
            // extension call itself.
            if (repo == null)
                throw new ArgumentNullException("repo");

            // A new wrapper is created on each call. Wrappers made from the same repository share
            // its transaction, and because Dispose does nothing, they never end that repository's
            // lifetime.
            return new DataRepositoryVirtualFileSystemModelWriter(repo);
        }
    }
}
