/*
 * Lets one BelriZo session stand in for a session of the identity, virtual file system, processing
 * or templating model as well as its own. Every explicit interface method forwards to the base
 * TypedSession's CreateReader or CreateWriter and passes the isolation level when one is given. It
 * returns the BelriZo-typed reader or writer under the narrower interface. This compiles because
 * IBelriZoModelReader and IBelriZoModelWriter convert implicitly to each of those interfaces. The
 * base class decides how readers and writers are built, except for the writer implementation,
 * which it obtains from CreateModelWriterImplementation.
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
    /// Internal, so code outside this assembly sees it only through the session interfaces.
    /// BelriZoModelSessionFactory.CreateModelSession is what constructs it.
    /// </summary>
    internal sealed class BelriZoModelSession : TypedSession<IBelriZoModelReader, IBelriZoModelWriter>, IBelriZoModelSession
    {
        public BelriZoModelSession(
            TypedSessionContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Hook the base session uses to get a writer. It builds the same concrete
        /// BelriZoModelWriter type as the factory's override of the same name, so writers from a
        /// session and writers from the factory share one implementation.
        /// </summary>
        protected override IBelriZoModelWriter CreateModelWriterImplementation(
            TypedWriterContext context)
        {
            return new BelriZoModelWriter(context);
        }

        IBelriZoModelReader IBelriZoModelSession.CreateReader()
        {
            return base.CreateReader();
        }

        /// <summary>
        /// Overloads that take an IsolationLevel pass it to the base unchanged. The parameterless
        /// ones leave the level to TypedSession.
        /// </summary>
        IBelriZoModelReader IBelriZoModelSession.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IBelriZoModelWriter IBelriZoModelSession.CreateWriter()
        {
            return base.CreateWriter();
        }

        IBelriZoModelWriter IBelriZoModelSession.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        /// <summary>
        /// The identity, virtual file system, processing and templating members below repeat the
        /// same four forwards. They differ only in the declared return interface.
        /// </summary>
        IIdentityModelReader IIdentityModelSession.CreateReader()
        {
            return base.CreateReader();
        }

        IIdentityModelReader IIdentityModelSession.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IIdentityModelWriter IIdentityModelSession.CreateWriter()
        {
            return base.CreateWriter();
        }

        IIdentityModelWriter IIdentityModelSession.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        IVirtualFileSystemModelReader IVirtualFileSystemModelSession.CreateReader()
        {
            return base.CreateReader();
        }

        IVirtualFileSystemModelReader IVirtualFileSystemModelSession.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IVirtualFileSystemModelWriter IVirtualFileSystemModelSession.CreateWriter()
        {
            return base.CreateWriter();
        }

        IVirtualFileSystemModelWriter IVirtualFileSystemModelSession.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        IProcessingModelReader IProcessingModelSession.CreateReader()
        {
            return base.CreateReader();
        }

        IProcessingModelReader IProcessingModelSession.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IProcessingModelWriter IProcessingModelSession.CreateWriter()
        {
            return base.CreateWriter();
        }

        IProcessingModelWriter IProcessingModelSession.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        ITemplatingModelReader ITemplatingModelSession.CreateReader()
        {
            return base.CreateReader();
        }

        ITemplatingModelReader ITemplatingModelSession.CreateReader(
            IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        ITemplatingModelWriter ITemplatingModelSession.CreateWriter()
        {
            return base.CreateWriter();
        }

        ITemplatingModelWriter ITemplatingModelSession.CreateWriter(
            IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }
    }
}
