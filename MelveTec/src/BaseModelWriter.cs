/*
 * Presents the inherited session-based writer under the BaseModel interfaces. It forwards the
 * reader base members, Commit, and the IWriter members HqlDelete, Flush and FlushAndCommit to
 * TypedWriter without change. Both BaseModelSession and BaseModelSessionFactory create it from a
 * TypedWriterContext.
 */
using System.Collections.Generic;
using System.Data;
using MelveTec.Typed;

using NHibernate;

namespace MelveTec {
	/// <summary>
	/// This class holds common editing functionality.  It inherits from <see cref="MelveTec.Typed.TypedWriter" />.
	/// </summary>
	///
	internal sealed class BaseModelWriter : TypedWriter, IBaseModelWriter {
		internal BaseModelWriter( TypedWriterContext context ) : base( context ) { }


		IDictionary<object,object> IReaderBase.Cache {
			get { return Cache; }
		}
		IsolationLevel? IReaderBase.TransactionIsolationLevel {
			get { return TransactionIsolationLevel; }
		}
		IQuery IReaderBase.HqlQuery( string hqlQuery ) {
			return HqlQuery( hqlQuery );
		}
		IQuery IReaderBase.HqlQuery( string hqlQuery, HqlMode mode, params object[] parameters ) {
			return HqlQuery( hqlQuery, mode, parameters );
		}
		IQuery IReaderBase.HqlQuery( string hqlQuery, HqlMode mode, params QueryParam[] namedParameters ) {
			return HqlQuery( hqlQuery, mode, namedParameters );
		}
		void IWriterBase.Commit() {
			base.Commit();
		}
		int IWriter.HqlDelete( string hqlQuery ) {
			// Passes back the int result of the inherited HqlDelete unchanged.
			return HqlDelete( hqlQuery );
		}
		void IWriter.Flush() {
			Flush();
		}
		void IWriter.FlushAndCommit() {
			FlushAndCommit();
		}
	}
}
