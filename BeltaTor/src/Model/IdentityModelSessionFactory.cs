/*
 * Identity-model session factory built on the typed factory base. It supplies the model metadata
 * from IdentityModelHelper and the concrete session, writer and stateless writer types. It also
 * exposes the inherited creation methods for sessions, readers, writers, stateless readers and
 * stateless writers through IIdentityModelSessionFactory. Every reader and writer creator has a
 * second overload that takes a transaction isolation level.
 */
using System.Data;

using Pleasant;
using MelveTec.Typed;
using SelviTia.Support;

namespace BeltaTor.Model {
	internal sealed class
		IdentityModelSessionFactory
	:
		TypedSessionFactory<IIdentityModelSession, IIdentityModelReader, IIdentityModelWriter, IIdentityModelStatelessReader, IIdentityModelStatelessWriter>,
		IIdentityModelSessionFactory
	{
		public IdentityModelSessionFactory(TypedSessionFactoryServices services, IdentityModelSessionFactoryConfiguration configuration)
			: base(services, configuration) { }

		/// <summary>
		/// The getter asks IdentityModelHelper for the model metadata on every read; the factory
		/// keeps no copy of it.
		/// </summary>
		protected override ModelInformation ModelInformation {
			get {
				return IdentityModelHelper.GetModelInfo();
			}
		}

		protected override IIdentityModelSession CreateModelSession(TypedSessionContext context) {
			return new IdentityModelSession(context);
		}

		protected override IIdentityModelWriter CreateModelWriterImplementation(TypedWriterContext context) {
			return new IdentityModelWriter(context);
		}

		protected override IIdentityModelStatelessWriter CreateModelStatelessWriterImplementation(TypedStatelessWriterContext context) {
			return new IdentityModelStatelessWriter(context);
		}

		#region IIdentityModelSessionFactory Members

		/// <summary>
		/// Inside an explicit interface member, this.CreateSession() binds to the inherited method,
		/// because explicit members are reachable only through the interface, so the call does not
		/// recurse. The members below follow the same pattern.
		/// </summary>
		IIdentityModelSession IIdentityModelSessionFactory.CreateSession() {
			return this.CreateSession();
		}

		IIdentityModelReader IIdentityModelSessionFactory.CreateReader() {
			return this.CreateReader();
		}

		IIdentityModelReader IIdentityModelSessionFactory.CreateReader(IsolationLevel isolationLevel) {
			return this.CreateReader(isolationLevel);
		}

		IIdentityModelWriter IIdentityModelSessionFactory.CreateWriter() {
			return this.CreateWriter();
		}

		IIdentityModelWriter IIdentityModelSessionFactory.CreateWriter(System.Data.IsolationLevel isolationLevel) {
			return this.CreateWriter(isolationLevel);
		}

		IIdentityModelStatelessReader IIdentityModelSessionFactory.CreateStatelessReader() {
			return this.CreateStatelessReader();
		}

		IIdentityModelStatelessReader IIdentityModelSessionFactory.CreateStatelessReader(System.Data.IsolationLevel isolationLevel) {
			return this.CreateStatelessReader(isolationLevel);
		}

		IIdentityModelStatelessWriter IIdentityModelSessionFactory.CreateStatelessWriter() {
			return this.CreateStatelessWriter();
		}

		IIdentityModelStatelessWriter IIdentityModelSessionFactory.CreateStatelessWriter(System.Data.IsolationLevel isolationLevel) {
			return this.CreateStatelessWriter(isolationLevel);
		}

		#endregion
	}
}
