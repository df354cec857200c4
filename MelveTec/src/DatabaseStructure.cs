/*
 * Base for a schema description. Subclasses report a version, the minimum compatible version and
 * the entity types. GetMetaDatabase builds a MetaDatabase from those types, appends the tables
 * registered through AddExtraTable, and then sets the default of 1 on every RecordVersion column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelveTec
{
    public abstract class DatabaseStructure : IDatabaseStructure
    {
        private readonly IList<MetaTable> _ExtraTables = new List<MetaTable>();

        protected DatabaseStructure()
        {
            
        }

        #region IDatabaseStructure Members

        public abstract long Version
        {
            get;
        }

        public abstract long MinCompatibleVersion
        {
            get;
        }

        public abstract IEnumerable<Type> GetTypes();

        public virtual MetaDatabase GetMetaDatabase()
        {
            var types = GetTypes();

            // A null type list gives an empty MetaDatabase rather than an error.
            MetaDatabase result = types == null ? new MetaDatabase() : new MetaDatabase(types);

            // Extra tables are appended before FixRecordVersion runs, so their RecordVersion
            // columns get the default too.
            result.Tables.AddRange(_ExtraTables);

            FixRecordVersion(result);

            return result;
        }

        private void FixRecordVersion(MetaDatabase metaDatabase)
        {
            foreach (MetaTable table in metaDatabase.Tables)
            {
                if (table.Columns.Contains("RecordVersion"))
                {
                    table.Columns["RecordVersion"].DefaultValue =
                        new MetaDefaultValue(1);
                }
            }
        }

        public void AddExtraTable(MetaTable metaTable)
        {
            _ExtraTables.Add(metaTable);
        }
        #endregion
    }
}
