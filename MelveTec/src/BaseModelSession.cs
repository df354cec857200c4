using System.Data;
using MelveTec.Typed;

namespace MelveTec {
	/// <summary>
	/// This class represents a session with a database for the BaseModel namespace.  Providing an instance of <see cref="MelveTec.Typed.TypedSessionContext" />
	/// as the context for the base class.
	/// </summary>
	///
	internal sealed class BaseModelSession : TypedSession<IBaseModelReader,IBaseModelWriter>, IBaseModelSession {
		/// <summary>
		/// The context is supplied by the session factory's CreateModelSession hook.
		/// </summary>
		internal BaseModelSession( TypedSessionContext context ) : base( context ) { }


		/// <summary>
		/// Writers opened from a session come from here; keep it returning the same type as the
		/// factory hook.
		/// </summary>
		protected override IBaseModelWriter CreateModelWriterImplementation( TypedWriterContext context ) {
			return new BaseModelWriter( context );
		}

		/// <summary>
		/// These members forward the base creation methods through the model-specific interface.
		/// </summary>
		IBaseModelReader IBaseModelSession.CreateReader() {
			return CreateReader();
		}

		IBaseModelReader IBaseModelSession.CreateReader( IsolationLevel isolationLevel ) {
			return CreateReader( isolationLevel );
		}

		IBaseModelWriter IBaseModelSession.CreateWriter() {
			return CreateWriter();
		}

		IBaseModelWriter IBaseModelSession.CreateWriter( IsolationLevel isolationLevel ) {
			return CreateWriter( isolationLevel );
		}
	}
}
