using System.Data;
using MelveTec.Typed;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class represents a session with a database for the AutoNumberModel namespace.  Providing an instance of <see cref="MelveTec.Typed.TypedSessionContext" />
	/// as the context for the base class.
	/// </summary>
	///
	internal sealed class AutoNumberModelSession : TypedSession<IAutoNumberModelReader,IAutoNumberModelWriter>, IAutoNumberModelSession {
		/// <summary>
		/// The context is supplied by the session factory's CreateModelSession hook.
		/// </summary>
		internal AutoNumberModelSession( TypedSessionContext context ) : base( context ) { }


		/// <summary>
		/// Writers opened from a session come from here; keep this returning the same writer type
		/// as the factory hook so both paths behave alike.
		/// </summary>
		protected override IAutoNumberModelWriter CreateModelWriterImplementation( TypedWriterContext context ) {
			return new AutoNumberModelWriter( context );
		}

		/// <summary>
		/// These members forward the base creation methods through the model-specific interface.
		/// </summary>
		IAutoNumberModelReader IAutoNumberModelSession.CreateReader() {
			return CreateReader();
		}

		IAutoNumberModelReader IAutoNumberModelSession.CreateReader( IsolationLevel isolationLevel ) {
			return CreateReader( isolationLevel );
		}

		IAutoNumberModelWriter IAutoNumberModelSession.CreateWriter() {
			return CreateWriter();
		}

		IAutoNumberModelWriter IAutoNumberModelSession.CreateWriter( IsolationLevel isolationLevel ) {
			return CreateWriter( isolationLevel );
		}
	}
}
