/*
 * Presents the inherited stateless writer under the BaseModel interfaces. It forwards the cache,
 * isolation level, HQL query overloads and Commit unchanged to TypedStatelessWriter and declares
 * no entity-specific members.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveTec.Typed;

using NHibernate;
using NHibernate.Envers;

namespace MelveTec {
	/// <summary>
	/// This class holds common stateless functionality.  It inherits from <see cref="MelveTec.Typed.TypedStatelessWriter" />.
	/// </summary>
	///
	internal sealed class BaseModelStatelessWriter : TypedStatelessWriter, IBaseModelStatelessWriter {
		internal BaseModelStatelessWriter( TypedStatelessWriterContext context ) : base( context ) { }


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
		/// <summary>
		/// This calls the inherited TypedStatelessWriter method. An explicit interface
		/// implementation cannot be called by its own name, so the call does not recurse.
		/// </summary>
		void IWriterBase.Commit() {
			Commit();
		}
	}
}
