using NHibernate;
using MelveTec.AutoNumbering.NHibernate;
using MelveTec.Typed;

//----------------------------------------------------------------------------------------------
// This is an automatically generated file (HibernateExtensions v2.3.2.0)
//----------------------------------------------------------------------------------------------

namespace MelveTec.AutoNumbering {
	public partial interface IAutoNumberModelWriter {

		/// <summary>Saves the <see cref="IAutoNumber" /> with the given id in the database.</summary>
		void Create(IAutoNumber entity, string id);
		
		/// <summary>Saves the <see cref="IAutoNumber" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void CreateAndFlush(IAutoNumber entity);
		
		/// <summary>Saves the <see cref="IAutoNumber" /> with the given id in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void CreateAndFlush(IAutoNumber entity, string id);
		
		/// <summary>Updates the <see cref="IAutoNumber" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void UpdateAndFlush(IAutoNumber entity);
		
		/// <summary>Saves or updates the <see cref="IAutoNumber" /> in the database.</summary>
		void Save(IAutoNumber entity);
		
		/// <summary>Saves or updates the <see cref="IAutoNumber" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void SaveAndFlush(IAutoNumber entity);
		
		/// <summary>Merges the <see cref="IAutoNumber" /> with the database.</summary>
		IAutoNumber Merge(IAutoNumber entity);
		
		/// <summary>Merges the <see cref="IAutoNumber" /> with the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		IAutoNumber MergeAndFlush(IAutoNumber entity);
		
		/// <summary>Deletes the <see cref="IAutoNumber" /> in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void DeleteAndFlush(IAutoNumber entity);
		
		/// <summary>Deletes the <see cref="IAutoNumber" /> with the given id in the database and flushes - attempts to make it immediately consistent with the datastore.</summary>
		void DeleteAutoNumberByIdAndFlush(string id);
		
		/// <summary>Creates a write lock on the table for <see cref="IAutoNumber" /> preventing updates and inserts on this table from other transactions, using TableLockLevel.Default</summary>
		void LockAutoNumberTable();

		/// <summary>Creates a write lock on the table for <see cref="IAutoNumber" /> preventing updates and inserts on this table from other transactions</summary>
		void LockAutoNumberTable(TableLockLevel lockLevel);
	}
}
