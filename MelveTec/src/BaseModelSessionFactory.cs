/*
 * Binds the generic typed session factory to the BaseModel interfaces. It takes model information
 * from BaseModelHelper and supplies three creation hooks that return the BaseModel concrete
 * classes. Explicit interface members forward each creation call to the matching inherited generic
 * method. RegisterBaseModel passes this type and its configuration to
 * TypedSessionFactoryRegistrationGenerator.
 */
using System.Data;
using SelviTia.Support;
using MelveTec.Typed;

namespace MelveTec {
	/// <summary>
	/// This class represents a factory containing store-specific configuration and mappings for the BaseModel namespace.  This custom
	/// session factory is then used to create sessions, readers and writers for the database connections.
	/// </summary>
	///
	internal sealed class BaseModelSessionFactory : TypedSessionFactory<IBaseModelSession,IBaseModelReader,IBaseModelWriter,IBaseModelStatelessReader,IBaseModelStatelessWriter>,IBaseModelSessionFactory {
		public BaseModelSessionFactory( TypedSessionFactoryServices services, BaseModelSessionFactoryConfiguration configuration ) : base( services, configuration ) { }


		/// <summary>
		/// Every read of this property calls BaseModelHelper.GetModelInfo() again; no result is
		/// stored in this class.
		/// </summary>
		protected override ModelInformation ModelInformation {
			get { return BaseModelHelper.GetModelInfo(); }
		}

		protected override IBaseModelSession CreateModelSession( TypedSessionContext context ) {
			return new BaseModelSession( context );
		}

		protected override IBaseModelWriter CreateModelWriterImplementation( TypedWriterContext context ) {
			return new BaseModelWriter( context );
		}

		/// <summary>
		/// Returns the BaseModel stateless writer, whose explicit members cover the shared reader
		/// base and Commit.
		/// </summary>
		protected override IBaseModelStatelessWriter CreateModelStatelessWriterImplementation( TypedStatelessWriterContext context ) {
			return new BaseModelStatelessWriter( context );
		}

		IBaseModelSession IBaseModelSessionFactory.CreateSession() {
			return CreateSession();
		}

		IBaseModelReader IBaseModelSessionFactory.CreateReader() {
			return CreateReader();
		}

		IBaseModelReader IBaseModelSessionFactory.CreateReader( IsolationLevel isolationLevel ) {
			return CreateReader( isolationLevel );
		}

		IBaseModelWriter IBaseModelSessionFactory.CreateWriter() {
			return CreateWriter();
		}

		IBaseModelWriter IBaseModelSessionFactory.CreateWriter( IsolationLevel isolationLevel ) {
			return CreateWriter( isolationLevel );
		}

		/// <summary>
		/// No reader-specific hook is overridden in this class, so this call goes straight to the
		/// inherited CreateStatelessReader and is typed as IBaseModelStatelessReader.
		/// </summary>
		IBaseModelStatelessReader IBaseModelSessionFactory.CreateStatelessReader() {
			return CreateStatelessReader();
		}

		IBaseModelStatelessReader IBaseModelSessionFactory.CreateStatelessReader( IsolationLevel isolationLevel ) {
			return CreateStatelessReader( isolationLevel );
		}

		IBaseModelStatelessWriter IBaseModelSessionFactory.CreateStatelessWriter() {
			return CreateStatelessWriter();
		}

		IBaseModelStatelessWriter IBaseModelSessionFactory.CreateStatelessWriter( IsolationLevel isolationLevel ) {
			return CreateStatelessWriter( isolationLevel );
		}
	}
}
