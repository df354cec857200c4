using System;
using NHibernate;
using MelveTec.Typed;

//----------------------------------------------------------------------------------------------
// This is an automatically generated file (HibernateExtensions v2.3.2.0)
//----------------------------------------------------------------------------------------------

namespace MelveTec.LimitTracking {
	public partial interface ILimitTrackingModelWriter {

		/// <summary>Saves the <see cref="ILimitTracker" /> with the given id in the database.</summary>
		void Create(ILimitTracker entity, System.Guid id);
		
		/// <summary>Saves the <see cref="ILimitTracker" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void CreateAndFlush(ILimitTracker entity);
		
		/// <summary>Saves the <see cref="ILimitTracker" /> with the given id in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void CreateAndFlush(ILimitTracker entity, System.Guid id);
		
		/// <summary>Updates the <see cref="ILimitTracker" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void UpdateAndFlush(ILimitTracker entity);
		
		/// <summary>Saves or updates the <see cref="ILimitTracker" /> in the database.</summary>
		void Save(ILimitTracker entity);
		
		/// <summary>Saves or updates the <see cref="ILimitTracker" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void SaveAndFlush(ILimitTracker entity);
		
		/// <summary>Merges the <see cref="ILimitTracker" /> with the database.</summary>
		ILimitTracker Merge(ILimitTracker entity);
		
		/// <summary>Merges the <see cref="ILimitTracker" /> with the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		ILimitTracker MergeAndFlush(ILimitTracker entity);
		
		/// <summary>Deletes the <see cref="ILimitTracker" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void DeleteAndFlush(ILimitTracker entity);
		
		/// <summary>Deletes the <see cref="ILimitTracker" /> with the given id in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void DeleteLimitTrackerByIdAndFlush(System.Guid id);
		
		/// <summary>Creates a write lock on the table for <see cref="ILimitTracker" /> preventing updates and inserts on this table from other transactions, using TableLockLevel.Default</summary>
		void LockLimitTrackerTable();

		/// <summary>Creates a write lock on the table for <see cref="ILimitTracker" /> preventing updates and inserts on this table from other transactions</summary>
		void LockLimitTrackerTable(TableLockLevel lockLevel);

		/// <summary>Saves the <see cref="ILimitRemaining" /> with the given id in the database.</summary>
		void Create(ILimitRemaining entity, System.Guid id);
		
		/// <summary>Saves the <see cref="ILimitRemaining" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void CreateAndFlush(ILimitRemaining entity);
		
		/// <summary>Saves the <see cref="ILimitRemaining" /> with the given id in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void CreateAndFlush(ILimitRemaining entity, System.Guid id);
		
		/// <summary>Updates the <see cref="ILimitRemaining" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void UpdateAndFlush(ILimitRemaining entity);
		
		/// <summary>Saves or updates the <see cref="ILimitRemaining" /> in the database.</summary>
		void Save(ILimitRemaining entity);
		
		/// <summary>Saves or updates the <see cref="ILimitRemaining" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void SaveAndFlush(ILimitRemaining entity);
		
		/// <summary>Merges the <see cref="ILimitRemaining" /> with the database.</summary>
		ILimitRemaining Merge(ILimitRemaining entity);
		
		/// <summary>Merges the <see cref="ILimitRemaining" /> with the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		ILimitRemaining MergeAndFlush(ILimitRemaining entity);
		
		/// <summary>Deletes the <see cref="ILimitRemaining" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void DeleteAndFlush(ILimitRemaining entity);
		
		/// <summary>Deletes the <see cref="ILimitRemaining" /> with the given id in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void DeleteLimitRemainingByIdAndFlush(System.Guid id);
		
		/// <summary>Creates a write lock on the table for <see cref="ILimitRemaining" /> preventing updates and inserts on this table from other transactions, using TableLockLevel.Default</summary>
		void LockLimitRemainingTable();

		/// <summary>Creates a write lock on the table for <see cref="ILimitRemaining" /> preventing updates and inserts on this table from other transactions</summary>
		void LockLimitRemainingTable(TableLockLevel lockLevel);
	}
}
