/*
 * Gives the processing model a typed session that hands out readers and writers. Each explicit
 * interface member forwards to the matching base CreateReader or CreateWriter overload, and the
 * overridden hook supplies ProcessingModelWriter as the concrete writer type whenever the base
 * asks for one.
 */
using System.Data;
using MelveTec.Typed;

namespace Pleasant.Processing.Database
{
    internal sealed class ProcessingModelSession : TypedSession<IProcessingModelReader, IProcessingModelWriter>, IProcessingModelSession
    {
        public ProcessingModelSession(TypedSessionContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Each call builds a new ProcessingModelWriter around the given context, and no instance
        /// is reused.
        /// </summary>
        protected override IProcessingModelWriter CreateModelWriterImplementation(TypedWriterContext context)
        {
            return new ProcessingModelWriter(context);
        }

        IProcessingModelReader IProcessingModelSession.CreateReader()
        {
            return base.CreateReader();
        }

        IProcessingModelReader IProcessingModelSession.CreateReader(IsolationLevel isolationLevel)
        {
            return base.CreateReader(isolationLevel);
        }

        IProcessingModelWriter IProcessingModelSession.CreateWriter()
        {
            return base.CreateWriter();
        }

        IProcessingModelWriter IProcessingModelSession.CreateWriter(IsolationLevel isolationLevel)
        {
            return base.CreateWriter(isolationLevel);
        }
    }
}
