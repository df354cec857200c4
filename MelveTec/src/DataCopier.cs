/*
 * Copies data between two databases through their shared Database abstraction. CopyTableData
 * refills chosen tables that already exist on both sides, while CopyDatabase first creates the
 * whole source structure on an empty destination and then copies every table. Both methods open a
 * read transaction on the source and a write transaction on the destination, turn off foreign
 * keys, call DoCopyTableData for each table, then turn foreign keys back on and commit.
 * DoCopyTableData deletes the destination rows and inserts every source row through one
 * parameterized command, using GetValue for typed reads. The two copy methods are virtual, so
 * subclasses can change how rows or values are moved.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

using Microsoft.Win32;

using Pleasant.Collections;
using Pleasant.Core;
using Pleasant.Extensions;
using Pleasant.Logging;

using SelviTia.Support;

namespace MelveTec
{
    public class DataCopier
    {
        private static ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// All arguments are checked and every table's existence is confirmed on both sides before
        /// any transaction is opened.
        /// </summary>
        public void CopyTableData(Database source, Database destination, params MetaTableName[] selectedTables)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            if (selectedTables == null)
            {
                throw new ArgumentNullException("selectedTables");
            }
            if (!selectedTables.Any())
            {
                throw new ArgumentOutOfRangeException("selectedTables", "You must provide at least one table to copy");
            }

            // Every missing table is reported in one message, not just the first one found.
            var notPresentInSource = selectedTables.Where(x => !source.TableExists(x)).ToList();
            if (notPresentInSource.Any())
            {
                throw new InvalidOperationException("Source DB is missing tables to copy: " + notPresentInSource.Select(x => x.Name).StringJoin(", "));
            }

            var notPresentInDestination = selectedTables.Where(x => !destination.TableExists(x)).ToList();
            if (notPresentInDestination.Any())
            {
                throw new InvalidOperationException("Destination DB is missing tables to copy: " + notPresentInDestination.Select(x => x.Name).StringJoin(", "));
            }

            bool alreadyInTransaction = false;
            try
            {
                source.BeginReadTransaction();
                Log.Debug("Read transaction on source DB started");

                // alreadyInTransaction is passed on to CommitTransaction and RollbackTransaction;
                // the start and commit log lines are written only when this call opened the
                // transaction.
                destination.BeginTransaction(out alreadyInTransaction);
                if (!alreadyInTransaction)
                {
                    Log.Debug("Write transaction on destination DB started");
                }

                // With foreign keys off, each table can be deleted and refilled in the given order
                // even when the tables reference each other.
                destination.DisableForeignKeys();

                foreach (var table in selectedTables)
                {
                    Log.DebugFormat("Beginning copy of {0}", table.Name);
                    DoCopyTableData(source, destination, table);
                }

                destination.EnableForeignKeys();
                destination.CommitTransaction(alreadyInTransaction);
                if (!alreadyInTransaction)
                {
                    Log.Debug("Write transaction on destination DB committed");
                }
            }
            catch (Exception ex)
            {
                // Any failure during the copy ends up here, not only a failed commit; the
                // destination is rolled back if it is still in a transaction and the original
                // exception is rethrown.
                Log.Error("Error committing destination transaction", ex);
                try
                {
                    if (destination.InTransaction)
                    {
                        destination.RollbackTransaction(alreadyInTransaction);
                    }
                }
                catch (Exception ex2)
                {
                    Log.Error("Error rolling back destination transaction", ex2);
                }
                throw;
            }
            finally
            {
                // The source transaction is used only for reading, so it is rolled back rather
                // than committed, on success and on failure. Errors here are logged and not
                // rethrown, so they cannot replace the copy's own outcome.
                try
                {
                    if (source.InTransaction)
                    {
                        source.RollbackTransaction();
                    }
                }
                catch (Exception ex3)
                {
                    Log.Error("Error rolling back source DB transaction", ex3);
                }
            }
        }

        /// <summary>
        /// Presents a MetaDatabase read from the source as a database structure at fixed version 1,
        /// so ApplyStructure can recreate the source's tables on the destination.
        /// </summary>
        private class DataCopierDatabaseStructure : IDatabaseStructure
        {
            private readonly MetaDatabase _metaDatabase;

            public long Version { get; private set; }
            public long MinCompatibleVersion { get; private set; }

            public DataCopierDatabaseStructure(MetaDatabase database)
            {
                _metaDatabase = database;
                Version = 1;
                MinCompatibleVersion = 1;
            }

            public MetaDatabase GetMetaDatabase()
            {
                return _metaDatabase;
            }

            public void AddExtraTable(MetaTable metaTable)
            {
                // Adds to the wrapped MetaDatabase itself, so the new table becomes part of the
                // structure that is applied.
                _metaDatabase.Tables.Add(metaTable);
            }
        }

        public void CopyDatabase(Database source, Database destination)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            // Emptiness is checked before any transaction, counting every table the destination
            // reports.
            if (destination.GetTablesIncludingStructure().Any())
            {
                throw new InvalidOperationException("Destination Database is not empty. Please use an empty database.");
            }

            try
            {
                source.BeginReadTransaction();
                Log.Debug("Read transaction on source DB started");

                var sourceMetaDb = new MetaDatabase(source);

                var tablesToCopy = source.GetTablesIncludingStructure().ToList();
                Log.DebugFormat("Source database lists {0} tables to copy", tablesToCopy.Count);
                Log.Trace("Source database tables to copy: " + tablesToCopy.Select(x => x.Name).StringJoin(", "));

                destination.BeginTransaction();
                // The structure is created inside the same destination transaction as the data
                // copy.
                destination.ApplyStructure(new DataCopierDatabaseStructure(sourceMetaDb), true);

                destination.DisableForeignKeys();

                foreach (var table in tablesToCopy)
                {
                    Log.DebugFormat("Beginning copy of {0}", table.Name);
                    DoCopyTableData(source, destination, table);
                }

                destination.EnableForeignKeys();
                destination.CommitTransaction();
                Log.Debug("Write transaction on destination DB committed");
            }
            catch (Exception ex)
            {
                Log.Error("Error committing destination transaction", ex);
                try
                {
                    if (destination.InTransaction)
                    {
                        destination.RollbackTransaction();
                    }
                }
                catch (Exception ex2)
                {
                    Log.Error("Error rolling back destination transaction", ex2);
                }
                throw;
            }
            finally
            {
                try
                {
                    if (source.InTransaction)
                    {
                        source.RollbackTransaction();
                    }
                }
                catch (Exception ex3)
                {
                    Log.Error("Error rolling back source DB transaction", ex3);
                }
            }
        }

        /// <summary>
        /// Column values are matched by name: every destination column must exist in the source
        /// result, or GetOrdinal throws. Source columns that the destination lacks are ignored.
        /// </summary>
        protected virtual void DoCopyTableData(Database source, Database destination, MetaTableName table)
        {
            // This call and AfterAutoIncPrimaryKeyChange surround the whole delete-and-insert for
            // this table.
            destination.BeforeAutoIncPrimaryKeyChange(table);

            using (var sourceCmd = source.CreateCommand())
            using (var destCmd = destination.CreateCommand())
            {
                // Existing destination rows are removed first, so the table ends up holding only
                // the copied rows.
                destCmd.CommandText = "delete from " + destination.QuoteTable(table);
                destCmd.ExecuteNonQuery();

                var destinationColumns = destination.GetColumns(table);
                // CreateParameter's return value is not used, so the name of the parameter just
                // added is read back from the collection. For columns Id and Name, the dictionary
                // holds two entries, and the values list joins their two parameter names with a
                // comma.
                var destDictionaryOfCommandParams = destinationColumns.ToDictionary(c => c, c =>
                {
                    destCmd.CreateParameter(c.Name, c.Type.SystemDbType);
                    return destCmd.Parameters[destCmd.Parameters.Count - 1].ParameterName;
                });

                destCmd.CommandText = string.Format("insert into {0} ({1}) values ({2})",
                    destination.QuoteTable(table),
                    destination.QuoteColumns(destinationColumns.Select(x => x.Name)),
                    destDictionaryOfCommandParams.Values.StringJoin(","));

                // The source is read row by row, and the same insert command and parameters are
                // reused for each row.
                sourceCmd.CommandText = string.Format("select * from  {0}", source.QuoteTable(table));
                using (var reader = sourceCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        foreach (var column in destDictionaryOfCommandParams)
                        {
                            destCmd.Parameters[column.Value].Value = GetValue(column.Key, reader);
                        }
                        destCmd.ExecuteNonQuery();
                    }
                }
            }

            destination.AfterAutoIncPrimaryKeyChange(table);
        }

        /// <summary>
        /// Reads the column at its name's ordinal with a typed getter chosen by its MetaDbType.
        /// NULL becomes DBNull.Value, both string kinds use GetString, and any other type falls
        /// back to GetValue.
        /// </summary>
        protected virtual object GetValue(MetaColumn column, DbDataReader reader)
        {
            int ordinal = reader.GetOrdinal(column.Name);
            if (reader.IsDBNull(ordinal))
            {
                return DBNull.Value;
            }
            switch (column.Type.DbType)
            {
                case MetaDbType.Boolean:
                    return reader.GetBoolean(ordinal);
                case MetaDbType.DateTime:
                    return reader.GetDateTime(ordinal);
                case MetaDbType.Decimal:
                    return reader.GetDecimal(ordinal);
                case MetaDbType.Double:
                    return reader.GetDouble(ordinal);
                case MetaDbType.Guid:
                    return reader.GetGuid(ordinal);
                case MetaDbType.Int32:
                    return reader.GetInt32(ordinal);
                case MetaDbType.Int64:
                    return reader.GetInt64(ordinal);
                case MetaDbType.String:
                case MetaDbType.StringText:
                    return reader.GetString(ordinal);
                default:
                    return reader.GetValue(ordinal);
            }
        }
    }
}
