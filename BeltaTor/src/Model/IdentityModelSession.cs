/*
 * Identity-model session for the typed session base class: it names IdentityModelWriter as the
 * concrete writer type and exposes the inherited reader and writer factories through
 * IIdentityModelSession.
 */
using NHibernate;
using MelveTec.Typed;

namespace BeltaTor.Model {
	internal sealed class
		IdentityModelSession
	:
		TypedSession<IIdentityModelReader, IIdentityModelWriter>,
		IIdentityModelSession
	{
		public IdentityModelSession(TypedSessionContext context) : base(context) { }

		/// <summary>
		/// Each call builds a new IdentityModelWriter around the context it is given.
		/// </summary>
		protected override IIdentityModelWriter CreateModelWriterImplementation(TypedWriterContext context) {
			return new IdentityModelWriter(context);
		}

		#region IIdentityModelSession Members

		IIdentityModelReader IIdentityModelSession.CreateReader() {
			return this.CreateReader();
		}

		IIdentityModelReader IIdentityModelSession.CreateReader(System.Data.IsolationLevel isolationLevel) {
			return this.CreateReader(isolationLevel);
		}

		IIdentityModelWriter IIdentityModelSession.CreateWriter() {
			return this.CreateWriter();
		}

		IIdentityModelWriter IIdentityModelSession.CreateWriter(System.Data.IsolationLevel isolationLevel) {
			return this.CreateWriter(isolationLevel);
		}

		#endregion
	}
}
