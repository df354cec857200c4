/*
 * Exposes the inherited stateless writer operations under the AutoNumberModel interfaces. Each
 * explicit member forwards straight to a TypedStatelessWriter method, fixes the entity type to
 * IAutoNumber, passes ids as strings and adds no logic of its own. The explicit members cover the
 * reader base, Commit, the AutoNumber queries, and Create, Update, Delete and
 * DeleteAutoNumberById. Unlike AutoNumberModelWriter, it declares no flush, proxy, merge or
 * table-lock members.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveTec.Typed;

using NHibernate;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class holds common stateless CRUD functionality.  It inherits from <see cref="MelveTec.Typed.TypedStatelessWriter" />.
	/// </summary>
	///
	internal sealed class AutoNumberModelStatelessWriter : TypedStatelessWriter, IAutoNumberModelStatelessWriter {
		internal AutoNumberModelStatelessWriter( TypedStatelessWriterContext context ) : base( context ) { }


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
			Commit();
		}
		/// <summary>
		/// Each read of this property calls Linq&lt;IAutoNumber&gt;() again rather than keeping a
		/// queryable in this class.
		/// </summary>
		IQueryable<IAutoNumber> IAutoNumberModelReaderBase.AutoNumbers {
			get { return Linq<IAutoNumber>(); }
		}

		ICriteria IAutoNumberModelReaderBase.AutoNumberCriteriaQuery() {
			return Criteria<IAutoNumber>();
		}

		IReadOnlyList<IAutoNumber> IAutoNumberModelReaderBase.ListAutoNumbers() {
			return List<IAutoNumber>();
		}

		bool IAutoNumberModelReaderBase.AnyAutoNumbers() {
			return Any<IAutoNumber>();
		}

		long IAutoNumberModelReaderBase.CountAutoNumbers() {
			return Count<IAutoNumber>();
		}

		IAutoNumber IAutoNumberModelReaderBase.SingleAutoNumber() {
			return Single<IAutoNumber>();
		}

		IAutoNumber IAutoNumberModelReaderBase.SingleAutoNumber( string id ) {
			return Single<IAutoNumber>( id );
		}

		IAutoNumber IAutoNumberModelReaderBase.SingleOrDefaultAutoNumber( string id ) {
			return SingleOrDefault<IAutoNumber>( id );
		}

		IAutoNumber IAutoNumberModelReaderBase.NewAutoNumber() {
			return New<IAutoNumber>();
		}


		void IAutoNumberModelWriterBase.Create( IAutoNumber entity ) {
			Create( entity );
		}

		void IAutoNumberModelWriterBase.Update( IAutoNumber entity ) {
			Update( entity );
		}

		void IAutoNumberModelWriterBase.Delete( IAutoNumber entity ) {
			Delete( entity );
		}

		/// <summary>
		/// Deletes through DeleteById&lt;IAutoNumber&gt; without loading the entity in this class,
		/// unlike the DataRepository adapter, which loads it with Single before calling Delete.
		/// </summary>
		void IAutoNumberModelWriterBase.DeleteAutoNumberById( string id ) {
			DeleteById<IAutoNumber>( id );
		}
	}
}
