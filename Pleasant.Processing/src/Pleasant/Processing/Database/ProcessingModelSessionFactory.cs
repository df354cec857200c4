/*
 * Adapts the generic TypedSessionFactory to the processing model. It supplies the model
 * information and the concrete session, writer and stateless writer types, and exposes the base
 * factory's creation methods through IProcessingModelSessionFactory. Every interface member is an
 * explicit implementation that forwards straight to the base overload with the same arguments, so
 * any isolation level reaches the base unchanged.
 */
using System.Data;
using SelviTia.Support;
using MelveTec.Typed;

namespace Pleasant.Processing.Database
{
    internal sealed class ProcessingModelSessionFactory : TypedSessionFactory<IProcessingModelSession, IProcessingModelReader, IProcessingModelWriter, IProcessingModelStatelessReader, IProcessingModelStatelessWriter>, IProcessingModelSessionFactory
    {
        public ProcessingModelSessionFactory(TypedSessionFactoryServices services, ProcessingModelSessionFactoryConfiguration configuration)
            : base(services, configuration)
        {
        }

        /// <summary>
        /// The property is evaluated on each access, so ProcessingModelHelper.GetModelInfo is
        /// called every time rather than cached in this class.
        /// </summary>
        protected override ModelInformation ModelInformation
        {
            get { return ProcessingModelHelper.GetModelInfo(); }
        }

        /// <summary>
        /// Builds a new ProcessingModelSession per call from the context the base supplies.
        /// </summary>
        protected override IProcessingModelSession CreateModelSession(TypedSessionContext context)
        {
            return new ProcessingModelSession(context);
        }

        protected override IProcessingModelWriter CreateModelWriterImplementation(TypedWriterContext context)
        {
            return new ProcessingModelWriter(context);
        }

        /// <summary>
        /// This is the stateless counterpart of the writer hook above and returns a new
        /// ProcessingModelStatelessWriter around the given context.
        /// </summary>
        protected override IProcessingModelStatelessWriter CreateModelStatelessWriterImplementation(TypedStatelessWriterContext context)
        {
            return new ProcessingModelStatelessWriter(context);
        }

        /// <summary>
        /// CreateSession is called by its simple name. Because this member is an explicit
        /// implementation it cannot bind to itself, so the call reaches the inherited method and
        /// does not recurse.
        /// </summary>
        IProcessingModelSession IProcessingModelSessionFactory.CreateSession()
        {
            return CreateSession();
        }

        IProcessingModelReader IProcessingModelSessionFactory.CreateReader()
        {
            return base.CreateReader();
        }

        /// <summary>
        /// The isolation level is handed to the base unchanged, so choosing the level is left to
        /// the caller.
        /// </summary>
        IProcessingModelReader IProcessingModelSessionFactory.CreateReader(IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IProcessingModelWriter IProcessingModelSessionFactory.CreateWriter()
        {
            return base.CreateWriter();
        }

        IProcessingModelWriter IProcessingModelSessionFactory.CreateWriter(IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }

        IProcessingModelStatelessReader IProcessingModelSessionFactory.CreateStatelessReader()
        {
            return base.CreateStatelessReader();
        }

        IProcessingModelStatelessReader IProcessingModelSessionFactory.CreateStatelessReader(IsolationLevel isolationLevel)
        {
            return base.CreateStatelessReader(isolationLevel);
        }

        IProcessingModelStatelessWriter IProcessingModelSessionFactory.CreateStatelessWriter()
        {
            return base.CreateStatelessWriter();
        }

        IProcessingModelStatelessWriter IProcessingModelSessionFactory.CreateStatelessWriter(IsolationLevel isolationLevel)
        {
            return base.CreateStatelessWriter(isolationLevel);
        }
    }
}
