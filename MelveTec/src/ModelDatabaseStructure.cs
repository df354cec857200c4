/*
 * Base for a versioned database structure that builds a MetaDatabase from the subclass's model
 * information plus any tables added through AddExtraTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.EnvironmentInfo;
using SelviTia.Support;

namespace MelveTec
{
	public abstract class ModelDatabaseStructure : IDatabaseStructure
	{
		public abstract long Version { get; }
		public abstract long MinCompatibleVersion { get; }

		protected readonly IList<MetaTable> ExtraTables = new List<MetaTable>();

		public abstract ModelInformation GetModelInformation();

		public virtual MetaDatabase GetMetaDatabase()
		{
			ModelInformation modelInformation = GetModelInformation();
			MetaDatabase db = modelInformation == null ? new MetaDatabase() : new MetaDatabase(modelInformation);
			// Extra tables are appended before FixRecordVersion runs, so their RecordVersion
			// columns also get the default of 1; a null model yields a database holding only these
			// tables.
			db.Tables.AddRange(ExtraTables);
			FixRecordVersion(db);
			return db;
		}

		private static void FixRecordVersion(MetaDatabase metaDatabase)
		{
			foreach (MetaTable table in metaDatabase.Tables.Where(table => table.Columns.Contains("RecordVersion")))
			{
				table.Columns["RecordVersion"].DefaultValue = new MetaDefaultValue(1);
			}
		}

		public void AddExtraTable(MetaTable metaTable)
		{
			ExtraTables.Add(metaTable);
		}
	}

}
