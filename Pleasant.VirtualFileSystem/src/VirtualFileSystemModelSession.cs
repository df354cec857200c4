/*
 * Exposes a typed session over the virtual file system model. Each reader or writer request on
 * IVirtualFileSystemModelSession, with or without an isolation level, is forwarded to the
 * TypedSession base. The protected override supplies VirtualFileSystemModelWriter as the concrete
 * writer type.
 */
namespace Pleasant.VirtualFileSystem
{
    using MelveTec;
    using MelveTec.Typed;
    using System.Data;

    sealed class VirtualFileSystemModelSession :
        TypedSession<IVirtualFileSystemModelReader, IVirtualFileSystemModelWriter>,
        IVirtualFileSystemModelSession
    {
        public VirtualFileSystemModelSession( TypedSessionContext context )
            : base( context )
        {
        }

        /// <summary>
        /// Creates a new VirtualFileSystemModelWriter bound to the given context on every call;
        /// nothing is cached here.
        /// </summary>
        protected override IVirtualFileSystemModelWriter CreateModelWriterImplementation( TypedWriterContext context )
        {
            return new VirtualFileSystemModelWriter( context );
        }

        /// <summary>
        /// Explicit implementation, so this form is reachable only through an
        /// IVirtualFileSystemModelSession reference.
        /// </summary>
        IVirtualFileSystemModelReader IVirtualFileSystemModelSession.CreateReader()
        {
            return base.CreateReader();
        }

        IVirtualFileSystemModelReader IVirtualFileSystemModelSession.CreateReader( System.Data.IsolationLevel isolationLevel )
        {
            return base.CreateReader( isolationLevel );
        }

        IVirtualFileSystemModelWriter IVirtualFileSystemModelSession.CreateWriter()
        {
            return base.CreateWriter();
        }

        IVirtualFileSystemModelWriter IVirtualFileSystemModelSession.CreateWriter( System.Data.IsolationLevel isolationLevel )
        {
            return base.CreateWriter( isolationLevel );
        }
    }
}
