/*
 * Runs one-off database update steps. Each step is tagged with an update group and number and
 * builds its SQL through the Database quoting helpers and command parameters, with separate
 * branches where SQL Server and PostgreSQL differ. The steps convert custom field data (column
 * types, colors, icons, base64 text, PNG icons), move tags and file attachments out of custom
 * fields into their own tables, and grant administrator permissions. Two instance fields link the
 * calls: MigrateCustomFields sets _skipBase64, which turns ConvertBase64CustomStrings into a no-op
 * on the same instance, and FixPngValue keeps in _lastPngWasUnicode which text encoding matched
 * last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using NHibernate.Util;
using Pleasant.Activation;
using Pleasant.Core;
using MelveTec;
using BeltaTor;

namespace BelriZo.Business.Data
{
    public partial class BelriZoDatabaseStructure : ModelDatabaseStructure
    {
        /// <summary>
        /// Converts the CustomField table, and its _AUD audit copy when that exists, to the
        /// text-typed Value column. For each table it alters the listed columns, reorders the color
        /// hex, applies readable colors, fixes AutoTypeEnabled, and only then rewrites icon ids,
        /// custom icon ids and custom icon data through ConvertCustomField with a converter for
        /// each. If the column is already StringText the step returns before touching anything, so
        /// a second run does nothing.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Baseline, 21)]
        public void MigrateCustomFields(Database db)
        {
            // This is set before any early return, so ConvertBase64CustomStrings on this instance
            // is skipped even when the table is missing or already converted.
            _skipBase64 = true;
            var tableName = new MetaTableName(null, "CustomField");
            if (!db.TableExists(tableName))
                return;

            // The type of the Value column serves as the marker that this migration has already
            // run.
            if (new MetaTable(db, tableName).Columns["Value"].Type == MetaColumnType.StringText)
                return; //column type already updated

            var tables = new List<MetaTableName> { tableName };

            // The audit table is optional: without it only the live table is processed.
            var auditName = new MetaTableName(null, "CustomField_AUD");
            if (db.TableExists(auditName))
                tables.Add(auditName);

            //create a new table to store our 'color to readable color' mapping
            var colorTableName = PopulateColorTable(db);

            // The order inside the loop matters. The color and AutoTypeEnabled fixes work on the
            // columns as they stand before ConvertCustomField rewrites their values.
            foreach (var table in tables)
            {
                AlterCustomFieldColumnType(db, table, "IconId", "AutoTypeEnabled", "CustomIconId", "CustomIcon", "ForegroundColor", "BackgroundColor");
                FixColorHexOrder(db, table, "ForegroundColor", "BackgroundColor");
                //readable/contrast colors need to be applied AFTER reordering, but BEFORE intHex -> readable color string conversion
                MakeCustomFieldColorsReadable(db, table, colorTableName, "ForegroundColor", "BackgroundColor");
                FixAutoTypeEnabled(db, table);

                // The flag is derived from the exact table name, so ConvertCustomField knows when
                // it is working on audit rows.
                var fromAudit = (table.Name == "CustomField_AUD");
                // The second argument picks how the name is matched. "=" matches one exact field
                // name; "like" with "CustomIcon:%" matches every field whose name starts with that
                // prefix.
                ConvertCustomField(db, table, fromAudit, "=", "IconId", IntHexToString);
                ConvertCustomField(db, table, fromAudit, "=", "CustomIconId", GuidHexToString);
                ConvertCustomField(db, table, fromAudit, "=", "CustomIcon", HexToBase64);
                ConvertCustomField(db, table, fromAudit, "like", "CustomIcon:%", HexToBase64);
            }
        }

        /// <summary>
        /// Moves tags stored as custom fields named "Tag ..." into the Tag and TagCredentialObject
        /// tables and then deletes those custom fields. The three statements must run in this
        /// order: the link insert joins against the new Tag rows, and both inserts read the custom
        /// fields that the last statement deletes.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Security, 19)]
        public void MigrateTagsFromCustomFields(Database db)
        {
            //insert tags into Tag table, new id will be the min all 'Tag XXX' for tag XXX
            var cfTable = new MetaTableName(null, "CustomField");
            var tagObjectTable = new MetaTableName(null, "TagCredentialObject");
            var tagTable = new MetaTableName(null, "Tag");

            using (var command = db.CreateCommand())
            {
                // Both SQL Server and PostgreSQL cast the GUID to 36-character text, take the text
                // minimum and cast it back. Any other backend uses a plain min.
                var minId = string.Format(db.IsMssql() ? "cast(min(cast({0} as char(36))) as uniqueidentifier)" : db.IsPostgres() ? "cast(min(cast({0} as char(36))) as uuid)" : "min({0})", db.QuoteColumn("Id"));
                // Adds one Tag per distinct custom field Value, with RecordVersion 1 and, as its
                // Id, the smallest Id among the custom fields carrying that value. Example: fields
                // "Tag A" and "Tag B" both valued "Red" produce one Tag named "Red".
                command.CommandText = string.Format("insert into {0} ({1}, {2}, {3}) select {4}, 1, {5} from {6} where {7} like 'Tag %' group by {5}",
                    db.QuoteTable(tagTable), db.QuoteColumn("Id"), db.QuoteColumn("RecordVersion"), db.QuoteColumn("Name"),
                    minId, db.QuoteColumn("Value"), db.QuoteTable(cfTable), db.QuoteColumn("Name")
                );
                command.ExecuteNonQuery();
            }

            //insert tag object links into TagCredentialObject table
            using (var command = db.CreateCommand())
            {
                // Each tag custom field becomes a link row that reuses the custom field Id as its
                // own Id. The row points to the Tag whose Name equals the field's Value and keeps
                // the field's CredentialObjectId, so "Tag A" and "Tag B" above give two links to
                // the one "Red" tag.
                command.CommandText = string.Format("insert into {0} ({1}, {2}, {3}) select c.{1}, t.{1}, c.{3} from {4} c, {5} t where c.{6} like 'Tag %' and c.{7} = t.{8}",
                    db.QuoteTable(tagObjectTable), db.QuoteColumn("Id"), db.QuoteColumn("TagId"), db.QuoteColumn("CredentialObjectId"),
                    db.QuoteTable(cfTable), db.QuoteTable(tagTable), db.QuoteColumn("Name"), db.QuoteColumn("Value"), db.QuoteColumn("Name")
                );
                command.ExecuteNonQuery();
            }

            //remove custom field tags
            using (var command = db.CreateCommand())
            {
                command.CommandText = string.Format("delete from {0} where {1} like 'Tag %'", db.QuoteTable(cfTable), db.QuoteColumn("Name"));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delegates to the shared helper with the role report permission.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Security, 20)]
        public void PopulateAdministratorPermissionsForRoleReports(Database db)
        {
            PopulateAdministratorPermissionsFor(db, new RoleReportPermission());
        }

        /// <summary>
        /// Sets ModifyPasswordAutoChangeSettings and GrantModifyPasswordAutoChangeSettings to true
        /// on two CredObjAction rows: the full admin permission set and the full-with-block
        /// permission set from DatabaseInitializer. No other row is changed.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Security, 115)]
        public void PopulatePasswordAutoChangePermissionColumns(Database db)
        {
            var table = new MetaTableName(null, "CredObjAction");

            var fullId = DatabaseInitializer.DefaultPermSetAdminFull;
            var fullExceptExportId = DatabaseInitializer.DefaultPermSetAdminFullBlock;

            using (var command = db.CreateCommand())
            {
                // Placeholder {1} appears twice, so one boolean parameter supplies both columns.
                command.CommandText = String.Format("update {0} set {2} = {1}, {3} = {1} where {4} = {5} or {4} = {6}",
                    db.QuoteTable(table),
                    command.Parameter(true),
                    db.QuoteColumn("ModifyPasswordAutoChangeSettings"),
                    db.QuoteColumn("GrantModifyPasswordAutoChangeSettings"),
                    db.QuoteColumn("Id"),
                    command.Parameter(fullId),
                    command.Parameter(fullExceptExportId)
                    );
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Copies file data from FileAttachmentData_AUD back into FileAttachmentData. For each
        /// audit Id with non-null FileData, it reads the audit row with the latest RecordModifiedAt
        /// and inserts its data and timestamps only when FileAttachmentData has no row with that Id
        /// yet. Existing rows are never updated, and no audit row is deleted.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Baseline, 102)]
        public void RemoveFileDataAuditTable(Database db)
        {
            var auditTable = new MetaTableName(null, "FileAttachmentData_AUD");
            var dataTable = new MetaTableName(null, "FileAttachmentData");

            // Both tables must exist. If either is missing the step returns without changes.
            if (!db.TableExists(auditTable))
                return;

            if (!db.TableExists(dataTable))
                return;

            //get all ids for the attachments data audit table, where filedata isn't null
            using (var command = db.CreateCommand())
            using (var newCommand = db.CreateCommand())
            {
                // DISTINCT leaves one entry per attachment Id even when many audit revisions carry
                // data.
                command.CommandText = String.Format("SELECT DISTINCT {1} FROM {0} WHERE {2} IS NOT NULL",
                    db.QuoteTable(auditTable),
                    db.QuoteColumn("Id"),
                    db.QuoteColumn("FileData")
                );

                var result = command.ExecuteDataTable();

                //Get all file attachment data table ids
                newCommand.CommandText = String.Format("SELECT {1} FROM {0}",
                    db.QuoteTable(dataTable),
                    db.QuoteColumn("Id")
                );

                var dataResult = newCommand.ExecuteDataTable();
                // Lazy projection over the in-memory result. It is only read through Contains
                // below, once for each audit Id.
                var ids = dataResult.AsEnumerable()
                    .Select(r => (Guid) r["Id"]);

                foreach (DataRow row in result.Rows)
                {
                    //For each id, get the row with the latest modified date
                    var id = (Guid) row["Id"];

                    DateTime recordCreated, recordModified;
                    byte[] data;

                    //set up an inner command scope to readily dispose of it
                    using (var innerCommand = db.CreateCommand())
                    {
                        // The subquery finds each Id's latest RecordModifiedAt, and the join keeps
                        // only the audit row at that time. The outer WHERE then narrows it to the
                        // current Id.
                        innerCommand.CommandText = String.Format("SELECT t.Id, {1}, {2}, {4} FROM {3} t INNER JOIN (SELECT {0}, MAX({2}) as maxdate FROM {3} GROUP BY {0}) tgrouped ON t.Id = tgrouped.Id AND t.RecordModifiedAt = tgrouped.maxdate WHERE t.{0} = {5}",
                            db.QuoteColumn("Id"),
                            db.QuoteColumn("RecordCreatedAt"),
                            db.QuoteColumn("RecordModifiedAt"),
                            db.QuoteTable(auditTable),
                            db.QuoteColumn("FileData"),
                            innerCommand.Parameter(id)
                        );
                        var auditResult = innerCommand.ExecuteDataTable();
                        // If two audit rows share the latest timestamp, the first returned row is
                        // used.
                        var recentResult = (DataRow) auditResult.Rows.First();

                        data = (byte[]) recentResult["FileData"];
                        recordCreated = (DateTime) recentResult["RecordCreatedAt"];
                        recordModified = (DateTime) recentResult["RecordModifiedAt"];
                    }

                    //We now have the newest copy of file data, because we may have not previously logged it because its new
                    if (ids.Contains(id))
                        continue;

                    //We aren't importing an id of a file attachment that doesn't exist anymore, because we don't know when it was deleted.
                    //Currently exports do not appear to show any deleted file attachment data, so this shouldn't matter too much.

                    using (var insertCommand = db.CreateCommand())
                    {
                        // The new live row keeps the audit Id and both timestamps, so it lines up
                        // with its audit history.
                        insertCommand.CommandText = String.Format("INSERT INTO {0} ({1}, {3}, {5}, {7}) VALUES ({2}, {4}, {6}, {8})",
                            db.QuoteTable(dataTable),
                            db.QuoteColumn("Id"), insertCommand.Parameter(id),
                            db.QuoteColumn("RecordCreatedAt"), insertCommand.Parameter(recordCreated),
                            db.QuoteColumn("RecordModifiedAt"), insertCommand.Parameter(recordModified),
                            db.QuoteColumn("FileData"), insertCommand.Parameter(data)
                        );
                        insertCommand.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Moves file attachments stored as "Binary:" custom application fields in CustomField_AUD
        /// into FileAttachmentData plus FileAttachment_AUD, then deletes the custom field audit
        /// rows. Each selected row gets a new data row, one audit row linked to it, delete-type
        /// audit rows mirroring any REVTYPE 2 rows of the same Id, and finally a delete of every
        /// CustomField_AUD row with that Id.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Security, 103)]
        public void MigrateFileAttachmentAudits(Database db)
        {
            var cfAuditTable = new MetaTableName(null, "CustomField_AUD");
            var faDataTable = new MetaTableName(null, "FileAttachmentData");
            var faAuditTable = new MetaTableName(null, "FileAttachment_AUD");

            //get all file attachments from the custom fields table
            //remove them from the audit table
            //add them to the file attachments table

            using (var getCustomFields = db.CreateCommand())
            {
                // Matches names starting with "Binary:" whose FieldType is CustomApplicationField.
                // Both values go in as parameters.
                getCustomFields.CommandText = String.Format("SELECT * FROM {0} WHERE {1} LIKE {2} AND {3} = {4}",
                    db.QuoteTable(cfAuditTable),
                    db.QuoteColumn("Name"), getCustomFields.Parameter("Binary:%"),
                    db.QuoteColumn("FieldType"), getCustomFields.Parameter("CustomApplicationField")
                );

                var result = getCustomFields.ExecuteDataTable();

                // Stays null until the first row is examined. After that, one decision on hex
                // versus base64 applies to every later row.
                var encode = default(bool?);

                foreach (DataRow row in result.Rows)
                {
                    var rowValue = row["Value"];

                    using (var deleteRow = db.CreateCommand())
                    using (var insertData = db.CreateCommand())
                    using (var insertFileData = db.CreateCommand())
                    using (var typeDeleteRows = db.CreateCommand())
                    {
                        // The FileData parameter is created first, so it sits at index 0. The code
                        // below reads it as Parameters[0] and uses its name as the placeholder,
                        // which would break if other parameters were added before it.
                        if (db.IsMssql())
                            insertData.CreateParameter("FileData", SqlDbType.VarBinary);
                        else if (db.IsPostgres())
                            insertData.CreateParameter("FileData", DbType.Binary);
                        else
                            //undetected db type, use default (probably ok for unit tests)
                            insertData.CreateParameter("FileData", DbType.Object);

                        //not set via create parameter - use max size to preserve v6 behavior
                        if (db.IsMssql() || db.IsPostgres())
                            insertData.Parameters[0].Size = -1;

                        //value should be HEX string by default
                        //we can check it until characters are out of bounds
                        var value = (string) rowValue;

                        // Only the first 20 characters of the first row decide. Example: "0A1B2C"
                        // is all hex, so it and all later rows are decoded as hex. A value with a
                        // letter past F goes down the base64 path.
                        if (encode.HasValue == false)
                            encode = value.Take(20).All(c => (c >= '0' && c <= '9') || (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f'));

                        if (encode.Value)
                        {
                            // The buffer is half the string length, rounded down. Example: "0A1B"
                            // (4 characters) fills 2 bytes.
                            var bytes = new byte[value.Length >> 1];
                            HexToBytes(value, bytes);
                            insertData.Parameters[0].Value = bytes;
                        }
                        else
                            try
                            {
                                //8.1 FA export may be base64 encoded
                                insertData.Parameters[0].Value = Convert.FromBase64String(rowValue.ToString());
                            }
                            catch (Exception)
                            {
                                // If base64 decoding fails, the original string value is stored
                                // unchanged.
                                insertData.Parameters[0].Value = rowValue;
                            }

                        //insert full file data entity
                        var recordId = Guid.NewGuid();

                        // Each data row gets a fresh GUID that the audit insert below references
                        // as FileAttachmentDataId. Both timestamps are copied from the custom
                        // field row.
                        insertData.CommandText = String.Format("INSERT INTO {0} ({1},{3},{5},{7}) VALUES ({2},{4},{6},{8})",
                            db.QuoteTable(faDataTable),
                            db.QuoteColumn("FileData"), insertData.Parameters[0].ParameterName,
                            db.QuoteColumn("Id"), insertData.Parameter(recordId),
                            db.QuoteColumn("RecordCreatedAt"), insertData.Parameter((DateTime) row["RecordCreatedAt"]),
                            db.QuoteColumn("RecordModifiedAt"), insertData.Parameter((DateTime) row["RecordModifiedAt"])
                        );
                        insertData.ExecuteNonQuery();

                        //insert audit entry
                        var recordName = ((string) row["Name"]).Substring(7);
                        var recordAuditId = Guid.NewGuid();

                        // FileName is the custom field name without its first 7 characters, the
                        // length of "Binary:". For example "Binary:report.pdf" becomes
                        // "report.pdf". REV, REVTYPE and CredentialObjectId are copied as they
                        // are.
                        insertFileData.CommandText = String.Format("INSERT INTO {0} ({1}, {3}, {5}, {7}, {9}, {11}, {13}, {15}) VALUES ({2}, {4}, {6}, {8}, {10}, {12}, {14}, {16})",
                            db.QuoteTable(faAuditTable),
                            db.QuoteColumn("Id"), insertFileData.Parameter(recordAuditId),
                            db.QuoteColumn("REV"), insertFileData.Parameter(row["REV"]),
                            db.QuoteColumn("REVTYPE"), insertFileData.Parameter(row["REVTYPE"]),
                            db.QuoteColumn("RecordCreatedAt"), insertFileData.Parameter((DateTime) row["RecordCreatedAt"]),
                            db.QuoteColumn("RecordModifiedAt"), insertFileData.Parameter((DateTime) row["RecordModifiedAt"]),
                            db.QuoteColumn("FileName"), insertFileData.Parameter(recordName),
                            db.QuoteColumn("CredentialObjectId"), insertFileData.Parameter(row["CredentialObjectId"]),
                            db.QuoteColumn("FileAttachmentDataId"), insertFileData.Parameter(recordId)
                        );
                        insertFileData.ExecuteNonQuery();

                        //insert data when file was removed
                        typeDeleteRows.CommandText = String.Format("SELECT * FROM {0} WHERE {1} = {2} AND {3} = {4}",
                            db.QuoteTable(cfAuditTable),
                            db.QuoteColumn("Id"), typeDeleteRows.Parameter(row["Id"]),
                            db.QuoteColumn("REVTYPE"), typeDeleteRows.Parameter(2)
                        );

                        // Finds the REVTYPE 2 rows of this custom field Id. Each one becomes a
                        // matching FileAttachment_AUD row below.
                        var deleteTypes = typeDeleteRows.ExecuteDataTable();

                        foreach (DataRow type in deleteTypes.Rows)
                        {
                            using (var t = db.CreateCommand())
                            {
                                // These rows reuse recordAuditId with the removed row's REV and
                                // REVTYPE 2. The single null parameter {12} fills all five data
                                // columns.
                                t.CommandText = String.Format("INSERT INTO {0} ({1}, {3}, {5}, {7}, {8}, {9}, {10}, {11}) VALUES ({2}, {4}, {6}, {12}, {12}, {12}, {12}, {12})",
                                    db.QuoteTable(faAuditTable),
                                    db.QuoteColumn("Id"), t.Parameter(recordAuditId),
                                    db.QuoteColumn("REV"), t.Parameter((long) type["REV"]),
                                    db.QuoteColumn("REVTYPE"), t.Parameter(2),
                                    db.QuoteColumn("RecordCreatedAt"),
                                    db.QuoteColumn("RecordModifiedAt"),
                                    db.QuoteColumn("FileName"),
                                    db.QuoteColumn("CredentialObjectId"),
                                    db.QuoteColumn("FileAttachmentDataId"),
                                    t.Parameter(DBNull.Value));
                                t.ExecuteNonQuery();
                            }
                        }

                        //delete old custom field
                        deleteRow.CommandText = String.Format("DELETE FROM {0} WHERE {1} = {2}",
                            db.QuoteTable(cfAuditTable),
                            db.QuoteColumn("Id"), deleteRow.Parameter(row["Id"])
                        );
                        // Removes every revision of this Id from CustomField_AUD. The selected
                        // rows were read into memory first, so these deletes do not change which
                        // rows the outer loop visits.
                        deleteRow.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every '/' in CredentialObject names with '\'. For example "Servers/Web" becomes
        /// "Servers\Web". Only rows whose name contains a slash are read and updated, one update
        /// per row.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Baseline, 104)]
        public void ReplaceSlashesInCredentialObjectNames(Database db)
        {
            var table = new MetaTableName(null, "CredentialObject");
            if (!db.TableExists(table))
                return;

            //For 7.1.3, repaired a bug where parent objects with slashes in them would cause imported folders to move.
            using (var command = db.CreateCommand())
            {
                command.CommandText = String.Format("SELECT {1}, {2} FROM {0} WHERE {2} LIKE '%/%'",
                    db.QuoteTable(table), db.QuoteColumn("Id"), db.QuoteColumn("Name"));
                var result = command.ExecuteDataTable();

                foreach (DataRow row in result.Rows)
                {
                    using (var innerCommand = db.CreateCommand())
                    {
                        var name = row["Name"].ToString();
                        name = name.Replace('/', '\\');

                        innerCommand.CommandText = String.Format("UPDATE {0} SET {3} = {4} WHERE {1} = {2}",
                            db.QuoteTable(table), db.QuoteColumn("Id"), innerCommand.Parameter(row["Id"]),
                            db.QuoteColumn("Name"), innerCommand.Parameter(name));
                        innerCommand.ExecuteNonQuery();
                    }
                }
            }
        }

        [UpdateAttribute(UpdateGroup.Baseline, 118)]
        public void ConvertBase64CustomStrings(Database db)
        {
            // Does nothing if MigrateCustomFields has already run on this instance.
            if (_skipBase64) return;
            var table = new MetaTableName(null, "CustomField");
            if (!db.TableExists(table))
                return;

            using (var command = db.CreateCommand())
            {
                // Selects the CustomUserField rows. The display name is placed straight into the
                // LIKE literal rather than passed as a parameter.
                command.CommandText = String.Format("SELECT {1}, {2} FROM {0} WHERE {3} LIKE '{4}'",
                    db.QuoteTable(table), db.QuoteColumn("Id"), db.QuoteColumn("Value"), db.QuoteColumn("FieldType"), CustomFieldType.CustomUserField.GetDisplayName());
                var result = command.ExecuteDataTable();

                foreach (DataRow row in result.Rows)
                {
                    using (var innerCommand = db.CreateCommand())
                    {
                        var value = row["Value"];
                        try
                        {
                            // A value counts as base64 only if it both decodes and forms strict
                            // UTF-8, because this UTF8Encoding throws on invalid bytes. If either
                            // step throws, the original value is kept. For example "abc" fails
                            // decoding because its length is not a multiple of 4.
                            value = Convert.FromBase64String(value.ToString());
                            value = new UTF8Encoding(false, true).GetString((byte[])value);
                        }
                        catch (Exception)
                        {
                            value = row["Value"];
                        }

                        // Every selected row is written back, including those whose value was
                        // kept.
                        innerCommand.CommandText = String.Format("UPDATE {0} SET {3} = {4} WHERE {1} = {2}",
                            db.QuoteTable(table), db.QuoteColumn("Id"), innerCommand.Parameter(row["Id"]),
                            db.QuoteColumn("Value"), innerCommand.Parameter(value));
                        innerCommand.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// For CommentTrigger rows in CredObjAction, copies ModifyEntries into DeleteEntries and
        /// ModifyFolderNames into DeleteFolders. Each is a column-to-column assignment done in SQL,
        /// so every matching row gets its own modify value.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Baseline, 121)]
        public void UpdateModifyDeleteCommentTriggers(Database db)
        {
            var actionTable = new MetaTableName(null, @"CredObjAction");
            if (!db.TableExists(actionTable))
                return;

            //8.1.0 Bug - No option to allow modifying entries but disallow deleting
            //Those options would disable the UI for modifying, but allow deleting
            //This migration allows the user to also delete comment triggers
            //8.1 introduces proper handling for this type with the edit-delete split

            using (var command = db.CreateCommand())
            using (var commandB = db.CreateCommand())
            {
                command.CommandText = String.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                    db.QuoteTable(actionTable),
                    db.QuoteColumn("DeleteEntries"),
                    db.QuoteColumn("ModifyEntries"),
                    db.QuoteColumn("Class"), command.Parameter("CommentTrigger"));
                command.ExecuteNonQuery();

                commandB.CommandText = String.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                    db.QuoteTable(actionTable),
                    db.QuoteColumn("DeleteFolders"),
                    db.QuoteColumn("ModifyFolderNames"),
                    db.QuoteColumn("Class"), commandB.Parameter("CommentTrigger"));
                commandB.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delegates to the shared helper with the license permission.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Security, 122)]
        public void PopulateAdministratorPermissionsForActivation(Database db)
        {
            PopulateAdministratorPermissionsFor(db, new LicensePermission());
        }

        /// <summary>
        /// Runs the shared helper once for each of the six permission types, in order. The license
        /// permission is also passed by the activation step above.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Security, 124)]
        public void PopulateAdministratorPermissionsForNewFeatures(Database db)
        {
            PopulateAdministratorPermissionsFor(db, new LicensePermission());
            PopulateAdministratorPermissionsFor(db, new CommentTriggerPermission());
            PopulateAdministratorPermissionsFor(db, new NotificationTriggerPermission());
            PopulateAdministratorPermissionsFor(db, new EditPasswordProfilesPermission());
            PopulateAdministratorPermissionsFor(db, new AdministerUserDirectoryPermission());
            PopulateAdministratorPermissionsFor(db, new AdministerUserPolicyPermission());
        }

        /// <summary>
        /// Repairs custom icon values in the live table first and then in the audit table. The
        /// audit pass matches rows on REV as well as Id.
        /// </summary>
        [UpdateAttribute(UpdateGroup.Security, 126)]
        public void FixPngImages(Database db)
        {
            FixPngImagesInternal(db, new MetaTableName(null, "CustomField"), false);
            FixPngImagesInternal(db, new MetaTableName(null, "CustomField_AUD"), true);
        }

        //Checks if a byte[] starts with a given sequence of bytes
        bool ArrayStartsWith(byte[] array, byte[] header)
        {
            // An empty header matches any array, and an array shorter than the header never
            // matches.
            var hLength = header.Length;
            if (array.Length < hLength)
                return false;
            for (int i = 0; i < hLength; ++i)
                if (array[i] != header[i])
                    return false;
            return true;
        }

        //Converts a PNG file in UTF8 string format to valid string
        //Bug sometimes reported erroneous strings in PNG files with eratic length cut off where every other byte was a null
        string FixPngValue(object objValue)
        {
            try
            {
                //PNG files must start with 0x 89 50 4E 47 0D 0A 1A 0A (89 PNG CR LF CTRL-Z LF)
                var value = (string) objValue;
                // Tries the encoding that worked last first. When values in one run share an
                // encoding, most of them succeed on this first attempt.
                var bytes = _lastPngWasUnicode
                    ? Encoding.Unicode.GetBytes(value)
                    : Encoding.UTF8.GetBytes(value);
                var starts = ArrayStartsWith(bytes, _pngHeaderBytes);
                if (starts)
                    return Convert.ToBase64String(bytes);

                // Falls back to the other encoding. Encoding.Unicode is UTF-16 little-endian, so
                // each char yields two bytes.
                bytes = _lastPngWasUnicode
                    ? Encoding.UTF8.GetBytes(value)
                    : Encoding.Unicode.GetBytes(value);
                starts = ArrayStartsWith(bytes, _pngHeaderBytes);
                if (!starts)
                    return _pngBlankBase64;

                // Flips the remembered encoding so the next value tries this one first. Because
                // _lastPngWasUnicode lives on the instance, results depend on the order rows are
                // processed.
                _lastPngWasUnicode = !_lastPngWasUnicode;
                return Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
                // Any failure, including a non-string value such as DBNull failing the cast,
                // yields the blank image instead of stopping the migration.
                return _pngBlankBase64; //allows migration to complete (as bad as the bug is, PM7 didn't throw either) and users can recover
            }
        }

        /// <summary>
        /// Rewrites CustomIcon values that do not already start with the base64 PNG header, so
        /// values that already do are never selected. On audit tables the update also matches REV,
        /// because an Id appears once per revision there.
        /// </summary>
        void FixPngImagesInternal(Database db, MetaTableName table, bool includeRev)
        {
            using (var command = db.CreateCommand())
            {
                var revColumn = includeRev ? String.Format(", {0}", db.QuoteColumn("REV")) : "";

                // The column list gets ", REV" only for audit tables. _pngHeaderBase64 is placed
                // straight into the NOT LIKE literal.
                command.CommandText = String.Format("select {0}{1}, {2} from {3} where {4} like 'CustomIcon:%' and {5} not like '{6}%'",
                    db.QuoteColumn("Id"), revColumn, db.QuoteColumn("Value"),
                    db.QuoteTable(table), db.QuoteColumn("Name"), db.QuoteColumn("Value"), _pngHeaderBase64);
                var result = command.ExecuteDataTable();

                foreach (DataRow row in result.Rows)
                {
                    var id = (Guid) row["Id"];
                    // For the live table the value 1 is never used, because revString stays empty.
                    var newRev = includeRev ? (long) row["REV"] : 1; //there is no REV column for non-audit table
                    var value = row["Value"];

                    //string is in wrong format and must be corected
                    var newValue = FixPngValue(value);

                    using (var update = db.CreateCommand())
                    {
                        // Matches the single audit revision that was read, not every revision
                        // sharing the Id.
                        var revString = includeRev ? String.Format(" and {0} = {1}", db.QuoteColumn("REV"), update.Parameter(newRev)) : "";

                        update.CommandText = String.Format("update {0} set {1} = {2} where {3} = {4}{5}",
                            db.QuoteTable(table),
                            db.QuoteColumn("Value"), update.Parameter(newValue),
                            db.QuoteColumn("Id"), update.Parameter(id), revString
                        );
                        update.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a map from each AssignedAuditEventType Identifier to its Id. ToDictionary throws
        /// if two rows share an Identifier, and Field&lt;Guid&gt; throws on a null in either
        /// column.
        /// </summary>
        static Dictionary<Guid, Guid> GetEventIdMap(Database db)
        {
            var table = new MetaTableName(null, "AssignedAuditEventType");
            using (var command = db.CreateCommand())
            {
                command.CommandText = String.Format("select {0}, {1} from {2}",
                    db.QuoteColumn("Identifier"), db.QuoteColumn("Id"), db.QuoteTable(table));
                return command.ExecuteDataTable().AsEnumerable().ToDictionary(m => m.Field<Guid>(0), m => m.Field<Guid>(1));
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the identifier is not in the map.
        /// </summary>
        static Guid? GetEventId(Dictionary<Guid, Guid> map, Guid identifier)
        {
            Guid id;
            if (!map.TryGetValue(identifier, out id))
                return null;
            return id;
        }

        /// <summary>
        /// Keeps input order, drops unknown identifiers and keeps repeats. Example: map {A→1},
        /// identifiers [A, B, A] gives [1, 1].
        /// </summary>
        static Guid[] GetEventIds(Dictionary<Guid, Guid> map, Guid[] identifiers)
        {
            return identifiers.Select(m => GetEventId(map, m)).Where(m => m.HasValue).Select(m => m.Value).ToArray();
        }
    }
}
