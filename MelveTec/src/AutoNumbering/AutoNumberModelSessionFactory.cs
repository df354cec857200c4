/*
 * Binds the generic typed session factory to the AutoNumberModel interfaces. The base class gets
 * the model description and three creation hooks, and each public creation method is an explicit
 * interface member that forwards to the matching inherited generic method. RegisterAutoNumberModel
 * passes this type and its configuration to TypedSessionFactoryRegistrationGenerator, so the
 * factory is reached through the type mappings rather than built directly. Sessions, writers and
 * stateless writers created through it are the concrete AutoNumberModel classes named in the
 * hooks.
 */
using System.Data;
using SelviTia.Support;
using MelveTec.Typed;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class represents a factory containing store-specific configuration and mappings for the AutoNumberModel namespace.  This custom
	/// session factory is then used to create sessions, readers and writers for the database connections.
	/// </summary>
	///
	internal sealed class AutoNumberModelSessionFactory : TypedSessionFactory<IAutoNumberModelSession,IAutoNumberModelReader,IAutoNumberModelWriter,IAutoNumberModelStatelessReader,IAutoNumberModelStatelessWriter>,IAutoNumberModelSessionFactory {
		public AutoNumberModelSessionFactory( TypedSessionFactoryServices services, AutoNumberModelSessionFactoryConfiguration configuration ) : base( services, configuration ) { }


		/// <summary>
		/// Every read of this property calls AutoNumberModelHelper.GetModelInfo() again; no result
		/// is stored in this class.
		/// </summary>
		protected override ModelInformation ModelInformation {
			get { return AutoNumberModelHelper.GetModelInfo(); }
		}

		protected override IAutoNumberModelSession CreateModelSession( TypedSessionContext context ) {
			return new AutoNumberModelSession( context );
		}

		/// <summary>
		/// This is the same concrete writer that AutoNumberModelSession creates, so writers from
		/// the factory and from a session share one implementation.
		/// </summary>
		protected override IAutoNumberModelWriter CreateModelWriterImplementation( TypedWriterContext context ) {
			return new AutoNumberModelWriter( context );
		}

		protected override IAutoNumberModelStatelessWriter CreateModelStatelessWriterImplementation( TypedStatelessWriterContext context ) {
			return new AutoNumberModelStatelessWriter( context );
		}

		IAutoNumberModelSession IAutoNumberModelSessionFactory.CreateSession() {
			return CreateSession();
		}

		IAutoNumberModelReader IAutoNumberModelSessionFactory.CreateReader() {
			return CreateReader();
		}

		IAutoNumberModelReader IAutoNumberModelSessionFactory.CreateReader( IsolationLevel isolationLevel ) {
			return CreateReader( isolationLevel );
		}

		IAutoNumberModelWriter IAutoNumberModelSessionFactory.CreateWriter() {
			return CreateWriter();
		}

		IAutoNumberModelWriter IAutoNumberModelSessionFactory.CreateWriter( IsolationLevel isolationLevel ) {
			return CreateWriter( isolationLevel );
		}

		IAutoNumberModelStatelessReader IAutoNumberModelSessionFactory.CreateStatelessReader() {
			return CreateStatelessReader();
		}

		IAutoNumberModelStatelessReader IAutoNumberModelSessionFactory.CreateStatelessReader( IsolationLevel isolationLevel ) {
			return CreateStatelessReader( isolationLevel );
		}

		IAutoNumberModelStatelessWriter IAutoNumberModelSessionFactory.CreateStatelessWriter() {
			return CreateStatelessWriter();
		}

		IAutoNumberModelStatelessWriter IAutoNumberModelSessionFactory.CreateStatelessWriter( IsolationLevel isolationLevel ) {
			return CreateStatelessWriter( isolationLevel );
		}
	}
}
