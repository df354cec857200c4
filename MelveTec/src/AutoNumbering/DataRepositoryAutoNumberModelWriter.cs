/*
 * Adapts an existing DataRepository to IAutoNumberModelWriter by forwarding each member to the
 * repository held in _repo, with the entity type fixed to IAutoNumber. The class is internal and
 * marked Obsolete. CreateAutoNumberModelWriter checks the repository for null before constructing
 * it. Transaction control stays with whoever owns the repository: Commit and FlushAndCommit throw
 * NotImplementedException, and Dispose does nothing, so disposing this writer leaves the
 * repository usable. Some members reshape the call: the HQL overloads reorder their arguments, and
 * deletes by id load the entity first and then call Delete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using MelveTec.Typed;

using NHibernate;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class adapts a <see cref="MelveTec.DataRepository" /> to the AutoNumberModel writer interface.
	/// </summary>
	/// <seealso cref="MelveTec.DataRepository" />
	///
	[Obsolete( "Inject the typed repository factory directly." )]
	internal sealed class DataRepositoryAutoNumberModelWriter : IAutoNumberModelWriter {
		/// <summary>
		/// The caller supplies this repository and it is never replaced; every member reads or
		/// writes through it.
		/// </summary>
		private readonly DataRepository _repo;

		public DataRepositoryAutoNumberModelWriter( DataRepository repo ) {
			if ( repo == null ) throw new ArgumentNullException( "repo" );
			_repo = repo;
		}


		IDictionary<object,object> IReaderBase.Cache {
			get { throw new NotImplementedException(); }
		}
		IsolationLevel? IReaderBase.TransactionIsolationLevel {
			get { return _repo.TransactionIsolationLevel; }
		}
		IQuery IReaderBase.HqlQuery( string hqlQuery ) {
			return _repo.Hql( hqlQuery );
		}
		IQuery IReaderBase.HqlQuery( string hqlQuery, HqlMode mode, params object[] parameters ) {
			// The repository takes the mode first, then the query text, then the values, which is
			// the reverse of this interface's order for the first two.
			return _repo.Hql( mode, hqlQuery, parameters );
		}
		IQuery IReaderBase.HqlQuery( string hqlQuery, HqlMode mode, params QueryParam[] namedParameters ) {
			return _repo.Hql( mode, hqlQuery, namedParameters );
		}
		void IWriterBase.Commit() {
			throw new NotImplementedException( "The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper." );
		}
		int IWriter.HqlDelete( string hqlQuery ) {
			_repo.DeleteUsingHql( hqlQuery );
			return 0;
		}
		void IWriter.Flush() {
			_repo.Flush();
		}
		void IWriter.FlushAndCommit() {
			throw new NotImplementedException( "The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper." );
		}
		void IDisposable.Dispose() {}
		IQueryable<IAutoNumber> IAutoNumberModelReaderBase.AutoNumbers {
			get { return _repo.Linq<IAutoNumber>(); }
		}

		ICriteria IAutoNumberModelReaderBase.AutoNumberCriteriaQuery() {
			return _repo.Criteria<IAutoNumber>();
		}

		IReadOnlyList<IAutoNumber> IAutoNumberModelReaderBase.ListAutoNumbers() {
			// Wraps the repository's list in a ReadOnlyCollection to satisfy the IReadOnlyList
			// return type. The wrapper is a view over that list, not a copy.
			return new ReadOnlyCollection<IAutoNumber>( _repo.List<IAutoNumber>() );
		}

		bool IAutoNumberModelReaderBase.AnyAutoNumbers() {
			return _repo.Any<IAutoNumber>();
		}

		long IAutoNumberModelReaderBase.CountAutoNumbers() {
			return _repo.Count<IAutoNumber>();
		}

		IAutoNumber IAutoNumberModelReaderBase.SingleAutoNumber() {
			return _repo.Single<IAutoNumber>();
		}

		IAutoNumber IAutoNumberModelReaderBase.SingleAutoNumber( string id ) {
			return _repo.Single<IAutoNumber>( id );
		}

		IAutoNumber IAutoNumberModelReaderBase.SingleOrDefaultAutoNumber( string id ) {
			return _repo.SingleOrDefault<IAutoNumber>( id );
		}

		IAutoNumber IAutoNumberModelReaderBase.NewAutoNumber() {
			return _repo.New<IAutoNumber>();
		}

		IAutoNumber IAutoNumberModelReader.AutoNumberProxy( string id ) {
			return _repo.GetProxy<IAutoNumber>( id );
		}

		void IAutoNumberModelWriterBase.Create( IAutoNumber entity ) {
			_repo.Create( entity );
		}

		void IAutoNumberModelWriterBase.Update( IAutoNumber entity ) {
			_repo.Update( entity );
		}

		void IAutoNumberModelWriterBase.Delete( IAutoNumber entity ) {
			_repo.Delete( entity );
		}

		void IAutoNumberModelWriterBase.DeleteAutoNumberById( string id ) {
			// Loads the entity with Single before deleting it, so a delete by id goes through the
			// same lookup as SingleAutoNumber(id) and then through Delete, just like a delete by
			// entity.
			var e = _repo.Single<IAutoNumber>( id );
			_repo.Delete( e );
		}

		void IAutoNumberModelWriter.Create( IAutoNumber entity, string id ) {
			_repo.Create( entity, id );
		}

		void IAutoNumberModelWriter.CreateAndFlush( IAutoNumber entity ) {
			_repo.CreateAndFlush( entity );
		}

		void IAutoNumberModelWriter.CreateAndFlush( IAutoNumber entity, string id ) {
			_repo.CreateAndFlush( entity, id );
		}

		void IAutoNumberModelWriter.UpdateAndFlush( IAutoNumber entity ) {
			_repo.UpdateAndFlush( entity );
		}

		void IAutoNumberModelWriter.Save( IAutoNumber entity ) {
			_repo.Save( entity );
		}

		void IAutoNumberModelWriter.SaveAndFlush( IAutoNumber entity ) {
			_repo.SaveAndFlush( entity );
		}

		IAutoNumber IAutoNumberModelWriter.Merge( IAutoNumber entity ) {
			return _repo.Merge( entity );
		}

		IAutoNumber IAutoNumberModelWriter.MergeAndFlush( IAutoNumber entity ) {
			return _repo.MergeAndFlush( entity );
		}

		void IAutoNumberModelWriter.DeleteAndFlush( IAutoNumber entity ) {
			_repo.DeleteAndFlush( entity );
		}

		void IAutoNumberModelWriter.DeleteAutoNumberByIdAndFlush( string id ) {
			// Performs the same load-then-delete as DeleteAutoNumberById, then issues Flush as a
			// separate repository call rather than using a combined delete-and-flush.
			var e = _repo.Single<IAutoNumber>( id );
			_repo.Delete( e );
			_repo.Flush();
		}

		void IAutoNumberModelWriter.LockAutoNumberTable() {
			// Defaults to TableLockLevel.Write, matching the parameterless lock on
			// AutoNumberModelWriter.
			_repo.Lock<IAutoNumber>( TableLockLevel.Write );
		}

		void IAutoNumberModelWriter.LockAutoNumberTable( TableLockLevel lockLevel ) {
			_repo.Lock<IAutoNumber>( lockLevel );
		}
	}
}
