/*
 * Exposes the inherited session-based writer operations under the AutoNumberModel interfaces. Each
 * explicit member forwards to a TypedWriter method with IAutoNumber as the entity type and string
 * ids, and adds no logic. Both AutoNumberModelSession and AutoNumberModelSessionFactory build this
 * class from a TypedWriterContext, so it is the writer behind both paths. Besides the reader and
 * basic write members, it implements the IWriter members HqlDelete, Flush and FlushAndCommit,
 * along with proxies, merges, the AndFlush variants and table locks.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveTec.Typed;

using NHibernate;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class holds common editing functionality.  It inherits from <see cref="MelveTec.Typed.TypedWriter" />.
	/// </summary>
	///
	internal sealed class AutoNumberModelWriter : TypedWriter, IAutoNumberModelWriter {
		internal AutoNumberModelWriter( TypedWriterContext context ) : base( context ) { }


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
			// The base qualifier binds the call non-virtually to the TypedWriter implementation.
			base.Commit();
		}
		int IWriter.HqlDelete( string hqlQuery ) {
			return HqlDelete( hqlQuery );
		}
		void IWriter.Flush() {
			Flush();
		}
		void IWriter.FlushAndCommit() {
			FlushAndCommit();
		}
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

		/// <summary>
		/// This member belongs to IAutoNumberModelReader, not to the reader base. The stateless
		/// writer declares no counterpart to it.
		/// </summary>
		IAutoNumber IAutoNumberModelReader.AutoNumberProxy( string id ) {
			return GetProxy<IAutoNumber>( id );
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

		void IAutoNumberModelWriterBase.DeleteAutoNumberById( string id ) {
			DeleteById<IAutoNumber>( id );
		}

		/// <summary>
		/// This overload hands the caller's id to Create(entity, id), while the one-argument Create
		/// above passes no id at all.
		/// </summary>
		void IAutoNumberModelWriter.Create( IAutoNumber entity, string id ) {
			Create( entity, id );
		}

		void IAutoNumberModelWriter.CreateAndFlush( IAutoNumber entity ) {
			CreateAndFlush( entity );
		}

		void IAutoNumberModelWriter.CreateAndFlush( IAutoNumber entity, string id ) {
			CreateAndFlush( entity, id );
		}

		void IAutoNumberModelWriter.UpdateAndFlush( IAutoNumber entity ) {
			UpdateAndFlush( entity );
		}

		void IAutoNumberModelWriter.Save( IAutoNumber entity ) {
			Save( entity );
		}

		void IAutoNumberModelWriter.SaveAndFlush( IAutoNumber entity ) {
			SaveAndFlush( entity );
		}

		IAutoNumber IAutoNumberModelWriter.Merge( IAutoNumber entity ) {
			return Merge( entity );
		}

		IAutoNumber IAutoNumberModelWriter.MergeAndFlush( IAutoNumber entity ) {
			return MergeAndFlush( entity );
		}

		void IAutoNumberModelWriter.DeleteAndFlush( IAutoNumber entity ) {
			DeleteAndFlush( entity );
		}

		void IAutoNumberModelWriter.DeleteAutoNumberByIdAndFlush( string id ) {
			DeleteByIdAndFlush<IAutoNumber>( id );
		}

		/// <summary>
		/// The parameterless overload fixes the lock level at TableLockLevel.Write. The overload
		/// below forwards whatever level it is given unchanged to Lock&lt;IAutoNumber&gt;, so
		/// LockAutoNumberTable(TableLockLevel.Write) behaves the same as this one.
		/// </summary>
		void IAutoNumberModelWriter.LockAutoNumberTable() {
			Lock<IAutoNumber>( TableLockLevel.Write );
		}

		void IAutoNumberModelWriter.LockAutoNumberTable( TableLockLevel lockLevel ) {
			Lock<IAutoNumber>( lockLevel );
		}
	}
}
