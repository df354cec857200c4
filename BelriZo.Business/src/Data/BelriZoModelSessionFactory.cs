/*
 * Builds what the BelriZo data model needs for database access: sessions, readers and writers, and
 * stateless readers and writers, each optionally under a given IsolationLevel. The base
 * TypedSessionFactory does the creation work. This class supplies model metadata through
 * ModelInformation and supplies the concrete session, writer and stateless writer types through
 * three protected overrides. The explicit interface members expose the base creation methods under
 * the BelriZo factory interface. They expose them again under the identity, virtual file system,
 * processing and templating factory interfaces, so one registered factory can serve code written
 * against any of those models.
 */
using System.Data;
using MelveTec.Typed;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// The type arguments fix what the base returns: IBelriZoModelSession for sessions,
    /// IBelriZoModelReader and IBelriZoModelWriter for readers and writers, and the two stateless
    /// interfaces for stateless access. The non-BelriZo forwards below depend on those types
    /// converting implicitly to the narrower model interfaces.
    /// </summary>
    internal sealed class BelriZoModelSessionFactory : TypedSessionFactory<IBelriZoModelSession, IBelriZoModelReader, IBelriZoModelWriter, IBelriZoModelStatelessReader, IBelriZoModelStatelessWriter>, IBelriZoModelSessionFactory
    {
        /// <summary>
        /// Both arguments go to the base constructor unchanged, and nothing is checked or stored
        /// here.
        /// </summary>
        public BelriZoModelSessionFactory(
            TypedSessionFactoryServices services,
            BelriZoModelSessionFactoryConfiguration configuration)
            : base(services, configuration)
        {
        }

        /// <summary>
        /// Model metadata comes from BelriZoModelHelper.GetModelInfo on every read of this
        /// property. Any caching is up to that helper, since none happens here.
        /// </summary>
        protected override SelviTia.Support.ModelInformation ModelInformation
        {
            get { return BelriZoModelHelper.GetModelInfo(); }
        }

        /// <summary>
        /// Each session the base creates is a new BelriZoModelSession wrapping the given context.
        /// That class's explicit implementations are what let the same session be used as any of
        /// the five model sessions.
        /// </summary>
        protected override IBelriZoModelSession CreateModelSession(
            TypedSessionContext context)
        {
            return new BelriZoModelSession(context);
        }

        /// <summary>
        /// Writers created by the factory and writers created by BelriZoModelSession both use
        /// BelriZoModelWriter, so a change to that class affects both paths.
        /// </summary>
        protected override IBelriZoModelWriter CreateModelWriterImplementation(
            TypedWriterContext context)
        {
            return new BelriZoModelWriter(context);
        }

        /// <summary>
        /// Stateless writers have their own implementation type. No override exists here for
        /// stateless readers, so those come from whatever the base class provides.
        /// </summary>
        protected override IBelriZoModelStatelessWriter CreateModelStatelessWriterImplementation(
            TypedStatelessWriterContext context)
        {
            return new BelriZoModelStatelessWriter(context);
        }

        /// <summary>
        /// BelriZoModelSession itself implements no stateless creation methods, so stateless
        /// readers and writers are taken from the factory instead.
        /// </summary>
        IBelriZoModelSession IBelriZoModelSessionFactory.CreateSession()
        {
            return base.CreateSession();
        }

        IBelriZoModelReader IBelriZoModelSessionFactory.CreateReader()
        {
            return base.CreateReader();
        }

        /// <summary>
        /// IsolationLevel overloads hand the level to the base untouched. The parameterless
        /// overloads leave it to the base class's default.
        /// </summary>
        IBelriZoModelReader IBelriZoModelSessionFactory.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IBelriZoModelWriter IBelriZoModelSessionFactory.CreateWriter()
        {
            return base.CreateWriter();
        }

        IBelriZoModelWriter IBelriZoModelSessionFactory.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        /// <summary>
        /// Stateless readers and writers are created straight from the factory, with no session
        /// object in between.
        /// </summary>
        IBelriZoModelStatelessReader IBelriZoModelSessionFactory.CreateStatelessReader()
        {
            return base.CreateStatelessReader();
        }

        IBelriZoModelStatelessReader IBelriZoModelSessionFactory.CreateStatelessReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessReader(isolationLevel);
        }

        IBelriZoModelStatelessWriter IBelriZoModelSessionFactory.CreateStatelessWriter()
        {
            return base.CreateStatelessWriter();
        }

        IBelriZoModelStatelessWriter IBelriZoModelSessionFactory.CreateStatelessWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessWriter(isolationLevel);
        }

        /// <summary>
        /// From here on, the same nine creation members repeat for each model: identity, virtual
        /// file system, processing and templating. Each returns what the base returns, typed as
        /// that model's interface, so the objects are still the BelriZo implementations.
        /// </summary>
        IIdentityModelSession IIdentityModelSessionFactory.CreateSession()
        {
            return base.CreateSession();
        }

        IIdentityModelReader IIdentityModelSessionFactory.CreateReader()
        {
            return base.CreateReader();
        }

        IIdentityModelReader IIdentityModelSessionFactory.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IIdentityModelWriter IIdentityModelSessionFactory.CreateWriter()
        {
            return base.CreateWriter();
        }

        IIdentityModelWriter IIdentityModelSessionFactory.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        /// <summary>
        /// A caller holding only IIdentityModelSessionFactory still gets a stateless reader that is
        /// a BelriZo model reader underneath.
        /// </summary>
        IIdentityModelStatelessReader IIdentityModelSessionFactory.CreateStatelessReader()
        {
            return base.CreateStatelessReader();
        }

        IIdentityModelStatelessReader IIdentityModelSessionFactory.CreateStatelessReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessReader(isolationLevel);
        }

        IIdentityModelStatelessWriter IIdentityModelSessionFactory.CreateStatelessWriter()
        {
            return base.CreateStatelessWriter();
        }

        IIdentityModelStatelessWriter IIdentityModelSessionFactory.CreateStatelessWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessWriter(isolationLevel);
        }

        /// <summary>
        /// The virtual file system members mirror the identity ones.
        /// </summary>
        IVirtualFileSystemModelSession IVirtualFileSystemModelSessionFactory.CreateSession()
        {
            return base.CreateSession();
        }

        IVirtualFileSystemModelReader IVirtualFileSystemModelSessionFactory.CreateReader()
        {
            return base.CreateReader();
        }

        IVirtualFileSystemModelReader IVirtualFileSystemModelSessionFactory.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IVirtualFileSystemModelWriter IVirtualFileSystemModelSessionFactory.CreateWriter()
        {
            return base.CreateWriter();
        }

        IVirtualFileSystemModelWriter IVirtualFileSystemModelSessionFactory.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        IVirtualFileSystemModelStatelessReader IVirtualFileSystemModelSessionFactory.CreateStatelessReader()
        {
            return base.CreateStatelessReader();
        }

        IVirtualFileSystemModelStatelessReader IVirtualFileSystemModelSessionFactory.CreateStatelessReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessReader(isolationLevel);
        }

        IVirtualFileSystemModelStatelessWriter IVirtualFileSystemModelSessionFactory.CreateStatelessWriter()
        {
            return base.CreateStatelessWriter();
        }

        IVirtualFileSystemModelStatelessWriter IVirtualFileSystemModelSessionFactory.CreateStatelessWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessWriter(isolationLevel);
        }

        /// <summary>
        /// The processing members follow the same pattern with the processing interfaces.
        /// </summary>
        IProcessingModelSession IProcessingModelSessionFactory.CreateSession()
        {
            return base.CreateSession();
        }

        IProcessingModelReader IProcessingModelSessionFactory.CreateReader()
        {
            return base.CreateReader();
        }

        IProcessingModelReader IProcessingModelSessionFactory.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IProcessingModelWriter IProcessingModelSessionFactory.CreateWriter()
        {
            return base.CreateWriter();
        }

        IProcessingModelWriter IProcessingModelSessionFactory.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        IProcessingModelStatelessReader IProcessingModelSessionFactory.CreateStatelessReader()
        {
            return base.CreateStatelessReader();
        }

        IProcessingModelStatelessReader IProcessingModelSessionFactory.CreateStatelessReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessReader(isolationLevel);
        }

        IProcessingModelStatelessWriter IProcessingModelSessionFactory.CreateStatelessWriter()
        {
            return base.CreateStatelessWriter();
        }

        IProcessingModelStatelessWriter IProcessingModelSessionFactory.CreateStatelessWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessWriter(isolationLevel);
        }

        /// <summary>
        /// Templating callers also receive BelriZoModelSession instances, built by
        /// CreateModelSession.
        /// </summary>
        ITemplatingModelSession ITemplatingModelSessionFactory.CreateSession()
        {
            return base.CreateSession();
        }

        ITemplatingModelReader ITemplatingModelSessionFactory.CreateReader()
        {
            return base.CreateReader();
        }

        ITemplatingModelReader ITemplatingModelSessionFactory.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        ITemplatingModelWriter ITemplatingModelSessionFactory.CreateWriter()
        {
            return base.CreateWriter();
        }

        ITemplatingModelWriter ITemplatingModelSessionFactory.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        ITemplatingModelStatelessReader ITemplatingModelSessionFactory.CreateStatelessReader()
        {
            return base.CreateStatelessReader();
        }

        ITemplatingModelStatelessReader ITemplatingModelSessionFactory.CreateStatelessReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessReader(isolationLevel);
        }

        ITemplatingModelStatelessWriter ITemplatingModelSessionFactory.CreateStatelessWriter()
        {
            return base.CreateStatelessWriter();
        }

        ITemplatingModelStatelessWriter ITemplatingModelSessionFactory.CreateStatelessWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateStatelessWriter(isolationLevel);
        }
    }
}
