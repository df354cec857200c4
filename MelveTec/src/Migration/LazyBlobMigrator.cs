/*
 * Moves binary data held in database tables into a lazy-blob store reached through an
 * ILazyBlobPersister, leaving Guid keys in the tables. MigrateBlobTableReference follows a
 * single-column foreign key from an entity table into a separate blob table. For each referenced
 * row it saves the blob, rewrites the key column to the new Guid and deletes the old blob row.
 * MigrateBlobColumn reads an inline blob column and saves each value, then drops that column and
 * adds a Guid column filled with the new keys. Both methods work row by row through commands
 * created on the shared Database and find each entity row by its table's primary key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics.Contracts;

namespace MelveTec.Migration
{
    ///
    /// Provides methods to facilitate the migration of blobs in the database to lazy-blobs.
    ///
    public class LazyBlobMigrator
    {
        protected Types.ILazyBlobPersister Persister { get; private set; }
        protected Database Database { get; private set; }

        /// <summary>
        /// Both dependencies are required, and the private setters mean neither can be swapped
        /// after construction.
        /// </summary>
        public LazyBlobMigrator(Database db, Types.ILazyBlobPersister persister)
        {
            if(db == null) throw new ArgumentNullException("db");
            if(persister == null) throw new ArgumentNullException("persister");

            Database = db;
            Persister = persister;
        }

        /// <summary>
        /// Expects blobEntityColumn to be the only column of exactly one foreign key on
        /// entityTable; if no such key exists, or more than one does, the Single lookup throws
        /// after validation and before anything is dropped.
        /// </summary>
        public void MigrateBlobTableReference(MetaTableName entityTable, string blobEntityColumn, MetaTableName blobTable, string blobDataColumn)
        {
            //Validate arguments
            if(entityTable == null) throw new ArgumentNullException("entityTable");
            if(String.IsNullOrEmpty(blobEntityColumn)) throw new ArgumentNullException("blobEntityColumn");
            if(blobTable == null) throw new ArgumentNullException("blobTable");
            // Only null is rejected here. An empty name goes on to the ColumnExists check below.
            if(blobDataColumn == null) throw new ArgumentNullException("blobDataColumn");
            // Every table and column is checked before any change is made, so a wrong name throws
            // ArgumentException while the schema is still untouched.
            if(!Database.TableExists(entityTable)) throw new ArgumentException(String.Format("Entity table {0} does not exist", entityTable.Name), "entityTable");
            if(!Database.ColumnExists(entityTable, blobEntityColumn)) throw new ArgumentException(
                String.Format("Foreign Key column {0}.{1} does not exist.", entityTable.Name, blobEntityColumn), "blobEntityColumn");
            if(!Database.TableExists(blobTable)) throw new ArgumentException(String.Format("Blob data table {0} does not exist", blobTable.Name), "blobTable");
            if(!Database.ColumnExists(blobTable, blobDataColumn)) throw new ArgumentException(
                String.Format("Blob data column {0}.{1} does not exist.", blobTable.Name, blobDataColumn), "blobDataColumn");

            //Locate foreign key on entity table
            var fk = Database.GetForeignKeys(entityTable).Single(key => key.Columns.Count() == 1 && key.Columns.Single() == blobEntityColumn);

            //Drop Foreign key
            Database.DropForeignConstraint(fk);

            // The foreign key is dropped before this point, so the reference column can later hold
            // Guid values and blob rows can be deleted without the constraint rejecting either
            // step.
            var pkey = Database.GetPrimaryKey(entityTable);

            //Load data
            DataTable tbl;
            using(var cmd = Database.CreateCommand())
            {
                // Only entities with a non-null reference are loaded; rows whose reference is null
                // are left as they are.
                cmd.CommandText = String.Format(@"SELECT {0}, {1} FROM {2} WHERE {1} IS NOT NULL", Database.QuoteColumns(pkey.Columns), Database.QuoteColumn(blobEntityColumn), Database.QuoteTable(entityTable));
                tbl = cmd.ExecuteDataTable();
            }

            //Migrate data
            foreach(DataRow entity in tbl.Select())
            {
                //Query data row
                byte[] data;
                using(var cmd = Database.CreateCommand())
                {
                    // The blob row is found through the column the dropped foreign key referenced,
                    // matched against this entity's stored reference value.
                    cmd.CommandText = String.Format(
                        @"SELECT {0} FROM {1} WHERE {2} = {3}",
                        Database.QuoteColumn(blobDataColumn),
                        Database.QuoteTable(blobTable),
                        Database.QuoteColumn(fk.ReferencedColumns.Single()),
                        cmd.Parameter(entity[blobEntityColumn]));

                    var val = cmd.ExecuteScalar();
                    // A missing row makes ExecuteScalar return null, and the cast keeps that null.
                    // DBNull also maps to null, so both cases take the no-blob path below.
                    data = (val is DBNull) ? null : (byte[])val;
                }

                //Create lazy blob
                Guid? newKey = null;
                // Null data gets no Guid, so the reference column is set to DBNull rather than
                // pointing at a stored stream.
                if(data != null)
                {
                    newKey = Guid.NewGuid();
                    Persister.SaveStream(newKey.Value, new MemoryStream(data));
                }

                //Update value in modeller record table
                using(var cmd = Database.CreateCommand())
                {
                    // The filter covers every primary-key column, so composite keys are matched in
                    // full. For key columns A and B it reads "A = x AND B = y", with the values
                    // passed through this command's Parameter calls.
                    var pkeyFilter = String.Join(" AND ", pkey.Columns.Select(x => String.Format(@"{0} = {1}", Database.QuoteColumn(x), cmd.Parameter(entity[x]))));
                    cmd.CommandText = String.Format(
                        @"UPDATE {0} SET {1} = {2} WHERE {3}",
                        Database.QuoteTable(entityTable),
                        Database.QuoteColumn(blobEntityColumn),
                        cmd.Parameter((newKey != null) ? (object)newKey.Value : DBNull.Value),
                        pkeyFilter);

                    cmd.ExecuteNonQuery();
                }

                //Delete row from old table
                using(var cmd = Database.CreateCommand())
                {
                    // The old blob row is deleted only after its data has been saved and the
                    // entity points at the new key.
                    cmd.CommandText = String.Format(
                        @"DELETE FROM {0} WHERE {1} = {2}",
                        Database.QuoteTable(blobTable),
                        Database.QuoteColumn(fk.ReferencedColumns.Single()),
                        cmd.Parameter(entity[blobEntityColumn]));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public void MigrateBlobColumn(MetaTableName entityTable, string blobColumn, string lazyBlobColumn = null)
        {
            //Validate arguments
            if(entityTable == null) throw new ArgumentNullException("entityTable");
            if(String.IsNullOrEmpty(blobColumn)) throw new ArgumentNullException("blobColumn");
            if(!Database.TableExists(entityTable)) throw new ArgumentException(String.Format("Entity table {0} does not exist", entityTable.Name), "entityTable");
            if(!Database.ColumnExists(entityTable, blobColumn)) throw new ArgumentException(
                String.Format("Blob data column {0}.{1} does not exist.", entityTable.Name, blobColumn), "blobColumn");

            //Set default lazy blob name if not given
            lazyBlobColumn = String.IsNullOrWhiteSpace(lazyBlobColumn) ? blobColumn + "Id" : lazyBlobColumn;
            // By this point a null or whitespace lazyBlobColumn has become blobColumn plus "Id";
            // for example, "Photo" gives "PhotoId".
            var pkey = Database.GetPrimaryKey(entityTable);

            // Each entity's key values are kept in memory with its new Guid, because the UPDATEs
            // can run only after the old column is dropped and the new one created.
            var migrated = new List<Tuple<IDictionary<string, object>, Guid>>();

            //Load data
            DataTable tbl;
            using(var cmd = Database.CreateCommand())
            {
                // Only the key columns are loaded here; each blob is read separately inside the
                // loop.
                cmd.CommandText = String.Format(@"SELECT {0} FROM {1} WHERE {2} IS NOT NULL", Database.QuoteColumns(pkey.Columns), Database.QuoteTable(entityTable), Database.QuoteColumn(blobColumn));
                tbl = cmd.ExecuteDataTable();
            }

            foreach(DataRow entity in tbl.Select())
            {
                //Query data row
                byte[] data;
                string filter;
                using(var cmd = Database.CreateCommand())
                {
                    filter = String.Join(" AND ", pkey.Columns.Select(x => String.Format(@"{0} = {1}", Database.QuoteColumn(x), cmd.Parameter(entity[x]))));
                    cmd.CommandText = String.Format(@"SELECT {0} FROM {1} WHERE {2}", Database.QuoteColumn(blobColumn), Database.QuoteTable(entityTable), filter);
                    // The row was selected for having a non-null blob, so this cast expects a byte
                    // array.
                    data = (byte[])cmd.ExecuteScalar();
                }

                // Every blob is saved under a fresh Guid before any schema change happens.
                var id = Guid.NewGuid();
                Persister.SaveStream(id, new MemoryStream(data));

                // The key values are copied into a dictionary keyed by column name, so the later
                // UPDATE can rebuild its filter without the DataTable row. For example, Id=5 is
                // paired with that row's Guid.
                migrated.Add(new Tuple<IDictionary<string, object>, Guid>(pkey.Columns.ToDictionary(x => x, x => entity[x]), id));
            }

            //Drop old blob column
            Database.DropColumn(entityTable, blobColumn);

            //Create new lazy blob column
            Database.CreateColumn(entityTable, new MetaColumn(lazyBlobColumn, MetaColumnType.Guid, true));

            //Update new values
            foreach(var migratedBlob in migrated)
            {
                using(var cmd = Database.CreateCommand())
                {
                    // The filter is rebuilt on each new command so its parameters belong to the
                    // command that runs the UPDATE.
                    var filter = String.Join(" AND ", pkey.Columns.Select(x => String.Format(@"{0} = {1}", Database.QuoteColumn(x), cmd.Parameter(migratedBlob.Item1[x]))));
                    cmd.CommandText = String.Format(
                        @"UPDATE {0} SET {1} = {2} WHERE {3}",
                        Database.QuoteTable(entityTable),
                        Database.QuoteColumn(lazyBlobColumn),
                        cmd.Parameter(migratedBlob.Item2),
                        filter);
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
