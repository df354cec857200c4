/*
 * Assigns fresh GUIDs to the AccessStamp and, when asked, the SecurityStamp of every row in the
 * User table. The DatabaseEngine overload opens a database and runs the Database overload inside
 * one write transaction, then commits. On any exception it rolls back and rethrows. The Database
 * overload checks that the table and the requested columns exist, reads all user Ids, and reuses
 * one parameterized UPDATE command, setting new values for each row.
 */
using MelveTec;
using Pleasant.Extensions;
using System;
using System.Collections.Generic;
using System.Data;

namespace BeltaTor.Migration
{
    public static class IdentityStampMassUpdater
    {
        private const string AccessStampColumnName = "AccessStamp";
        private const string SecurityStampColumnName = "SecurityStamp";

        /// <summary>
        /// With both flags false this overload returns before opening a database.
        /// </summary>
        public static void Update(DatabaseEngine dbEngine, bool updateAccessStamp = true, bool updateSecurityStamp = false)
        {
            if (dbEngine == null)
                throw new ArgumentNullException("dbEngine");

            if (!updateAccessStamp && !updateSecurityStamp)
                return;

            using (var db = dbEngine.CreateDatabase())
            {
                try
                {
                    db.BeginWriteTransaction();

                    Update(db, updateAccessStamp, updateSecurityStamp);

                    db.CommitTransaction();
                }
                catch (Exception)
                {
                    // Rollback errors are swallowed so that the original exception is the one
                    // rethrown; throw; keeps its stack trace.
                    try
                    {
                        db.RollbackTransaction();
                    }
                    catch { }
                    throw;
                }
            }
        }

        /// <summary>
        /// Throws InvalidOperationException before any write when the User table or a requested
        /// stamp column is missing.
        /// </summary>
        public static void Update(Database db, bool updateAccessStamp = true, bool updateSecurityStamp = false)
        {
            if (db == null)
                throw new ArgumentNullException("db");

            var userTable = new MetaTableName(null, "User");

            if (!db.TableExists(userTable))
            {
                throw new InvalidOperationException("Database Engine provided does not contain a user table.");
            }

            if (updateAccessStamp && !db.ColumnExists(userTable, AccessStampColumnName))
            {
                throw new InvalidOperationException(string.Format("Database provided does not contain a user table with an {0} column.", AccessStampColumnName));
            }

            if (updateSecurityStamp && !db.ColumnExists(userTable, SecurityStampColumnName))
            {
                throw new InvalidOperationException(string.Format("Database provided does not contain a user table with an {0} column.", SecurityStampColumnName));
            }

            DataTable data;

            using (var dataRetrieveCommand = db.CreateCommand())
            {
                // All Ids are loaded into a DataTable before any update runs.
                dataRetrieveCommand.CommandText = string.Format("select {0} from {1}", db.QuoteColumn("Id"), db.QuoteTable(userTable));
                data = dataRetrieveCommand.ExecuteDataTable();
            }

            using (var dataUpdateCommand = db.CreateCommand())
            {
                // Example: with both flags set, the SET clause is the quoted AccessStamp equal to
                // the prefix plus astamp, a comma, then the quoted SecurityStamp equal to the
                // prefix plus sstamp. With the default flags it holds only the access stamp.
                var stampsToUpdate = new List<string>();
                if (updateAccessStamp)
                {
                    dataUpdateCommand.CreateParameter("astamp");
                    stampsToUpdate.Add(string.Format("{0} = {1}", db.QuoteColumn(AccessStampColumnName), db.ParameterPrefix + "astamp"));
                }

                if (updateSecurityStamp)
                {
                    dataUpdateCommand.CreateParameter("sstamp");
                    stampsToUpdate.Add(string.Format("{0} = {1}", db.QuoteColumn(SecurityStampColumnName), db.ParameterPrefix + "sstamp"));
                }

                // Parameters are created once and looked up by their prefixed names inside the
                // loop, so a single command serves every row.
                dataUpdateCommand.CreateParameter("uid");

                dataUpdateCommand.CommandText = string.Format("update {0} set {1} where {2} = {3}", db.QuoteTable(userTable), stampsToUpdate.StringJoin(", "), db.QuoteColumn("Id"), db.ParameterPrefix + "uid");

                foreach (DataRow row in data.Select())
                {
                    dataUpdateCommand.Parameters[db.ParameterPrefix + "uid"].Value = row["Id"];

                    if (updateAccessStamp)
                    {
                        // Each stamp gets its own Guid.NewGuid call, so a row's access and
                        // security stamps are generated separately and every row receives new
                        // values.
                        dataUpdateCommand.Parameters[db.ParameterPrefix + "astamp"].Value = Guid.NewGuid();
                    }

                    if (updateSecurityStamp)
                    {
                        dataUpdateCommand.Parameters[db.ParameterPrefix + "sstamp"].Value = Guid.NewGuid();
                    }

                    dataUpdateCommand.ExecuteNonQuery();
                }

            }

        }
    }
}
