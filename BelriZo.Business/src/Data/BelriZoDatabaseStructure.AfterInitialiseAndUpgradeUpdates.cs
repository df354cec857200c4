/*
 * Schema and data updates, each tagged with an Update attribute in the AfterInitialise or
 * AfterUpgrade group, that take a Database and run SQL built from its quoted table and column
 * names. Most check for a table or column first and return early, so running one a second time
 * leaves the data alone. Permission columns are added and then seeded from an existing column.
 * File attachments move out of CustomField rows named "Binary:…" into FileAttachmentData and then
 * FileAttachment, with all three sharing one Id. Private helpers rewrite custom field values (hex,
 * text, colour names, flags) and pick SQL per database engine: SQLite, PostgreSQL or otherwise SQL
 * Server syntax.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Pleasant.Activation;
using Pleasant.Configuration;
using Pleasant.Conversion;
using Pleasant.Core;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using BeltaTor.Migration;
using Pleasant.IO;
using Pleasant.Licensing;
using Pleasant.Net.Mail;
using Pleasant.Products;
using Pleasant.Registration;
using Pleasant.Security;
using Pleasant.Templating;
using Pleasant.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Web.Security;
using System.Drawing;


namespace BelriZo.Business.Data
{
	public partial class BelriZoDatabaseStructure : ModelDatabaseStructure
	{

		[Update(UpdateGroup.AfterInitialise, 16)]
		public void ExportOldLogs(Database db)
		{
			var table = new MetaTableName("AuditEvent");
			// If the log table doesn't exist (doesn't matter whether anything else does or not) then there are no logs to export.
			if (!db.TableExists(table))
			{
				return;
			}
			// The Status column marks a table already in the new layout, whose rows must not be
			// exported or deleted.
			if (db.ColumnExists(table, "Status"))
			{
				// Already migrated.
				return;
			}

			using (var cmd = db.CreateCommand())
			{
				// The file name is fixed, and StreamWriter replaces any earlier file of that name
				// in the temp folder.
				var filename = Path.Combine(Service.Get<ITempFolderProvider>().TempFolder, "OldAuditEvents.txt");
				using (var writer = new StreamWriter(filename))
				{
					writer.WriteLine("Date/Time,Description");
					cmd.CommandText = string.Format("select {0}, {1} from {2}", db.QuoteColumn("RecordCreatedAt"), db.QuoteColumn("Description"), db.QuoteTable(table));
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							// A null timestamp is written as DateTime.MinValue, so it appears as
							// "0001-01-01 00:00:00" in the export.
							DateTime timestamp = reader.IsDBNull(0) ? DateTime.MinValue : reader.GetDateTime(0);
							string description = reader.IsDBNull(1) ? "" : reader.GetString(1);
							writer.Write('"' + timestamp.ToString("yyyy-MM-dd HH:mm:ss").Replace("\"", "\"\"") + '"');
							writer.Write(",");
							// Each field is wrapped in double quotes with inner quotes doubled, so
							// a description such as say "hi" becomes "say ""hi""" and keeps its
							// commas inside one CSV field.
							writer.WriteLine('"' + description.Replace("\"", "\"\"") + '"');
						}
					}
				}
			}
			// The delete runs only after the reader and writer are disposed, so the export file is
			// complete and closed before the rows are removed.
			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format("delete from {0}", db.QuoteTable(table));
				cmd.ExecuteNonQuery();
			}
		}

		[Update(UpdateGroup.AfterInitialise, 17)]
		public void RenameAccessLevels(Database db)
		{
			// Each base column and its Grant twin are renamed as a pair. Most drop "Subfolders"
			// for "Folders", while ModifySubfolders becomes ModifyFolderNames and Use becomes
			// UseViaProxy.
			var table = new MetaTableName("PermissionSet");
			db.RenameColumn(table, "AddSubfolders", "AddFolders");
			db.RenameColumn(table, "GrantAddSubfolders", "GrantAddFolders");
			db.RenameColumn(table, "DeleteSubfolders", "DeleteFolders");
			db.RenameColumn(table, "GrantDeleteSubfolders", "GrantDeleteFolders");
			db.RenameColumn(table, "ModifySubfolders", "ModifyFolderNames");
			db.RenameColumn(table, "GrantModifySubfolders", "GrantModifyFolderNames");
			db.RenameColumn(table, "MoveSubfolders", "MoveFolders");
			db.RenameColumn(table, "GrantMoveSubfolders", "GrantMoveFolders");
			db.RenameColumn(table, "ViewSubfolders", "ViewFolders");
			db.RenameColumn(table, "GrantViewSubfolders", "GrantViewFolders");
			db.RenameColumn(table, "Use", "UseViaProxy");
			db.RenameColumn(table, "GrantUse", "GrantUseViaProxy");
		}

		[Update(UpdateGroup.AfterInitialise, 18)]
		public void AddModifyProxySettingsPermissions(Database db)
		{
			var table = new MetaTableName("PermissionSet");
			string quotedTable = db.QuoteTable(table);

			string columnModProxySet = "ModifyProxySettings";
			// The new column is non-nullable with a false default, so existing rows are valid at
			// once. The update then copies ModifyEntries, so a set that could modify entries can
			// also modify proxy settings. The ColumnExists guard keeps a re-run from overwriting
			// later edits.
			if (!db.ColumnExists(table, columnModProxySet))
			{
				db.CreateColumn(table, new MetaColumn(columnModProxySet, MetaColumnType.Boolean, false, MetaDefaultValue.False));
				using (var cmd = db.CreateCommand())
				{
					cmd.CommandText = string.Format("update {0} set {1} = {2}", quotedTable, db.QuoteColumn(columnModProxySet), db.QuoteColumn("ModifyEntries"));
					cmd.ExecuteNonQuery();
				}
			}

			// Same pattern for the grant right, seeded from GrantModifyEntries.
			string columnGModProxySet = "GrantModifyProxySettings";
			if (!db.ColumnExists(table, columnGModProxySet))
			{
				db.CreateColumn(table, new MetaColumn(columnGModProxySet, MetaColumnType.Boolean, false, MetaDefaultValue.False));
				using (var cmd = db.CreateCommand())
				{
					cmd.CommandText = string.Format("update {0} set {1} = {2}", quotedTable, db.QuoteColumn(columnGModProxySet), db.QuoteColumn("GrantModifyEntries"));
					cmd.ExecuteNonQuery();
				}
			}
		}

		[Update(UpdateGroup.AfterUpgrade, 12)]
		public void UpdateUrlFieldInAuditTable(Database db)
		{
			var auditTable = new MetaTableName("CredentialObject_AUD");
			// This MetaTable overload takes the database, and the code reads the Url column's
			// current type from it. The type is only changed when it is not already StringText.
			var table = new MetaTable(db, auditTable);

			if (table.Columns["Url"].Type != MetaColumnType.StringText)
			{
				// The converter only casts each existing value to string, so values carry over
				// unchanged into the wider text type.
				db.AlterColumnType(auditTable, "Url", MetaColumnType.StringText, m => (string)m);
			}
		}

		[Update(UpdateGroup.AfterInitialise, -18)]
		public void CopyFileAttachmentData(Database db)
		{
			var oldFileTable = new MetaTableName("CustomField");
			var newFileTable = new MetaTableName("FileAttachmentData");

			// If the old file table doesn't exist (doesn't matter whether the new one does or not) then there's nothing to migrate.
			if (!db.TableExists(oldFileTable))
			{
				return;
			}

			// If the new file table does exist then we've already migrated.
			if (db.TableExists(newFileTable))
			{
				return;
			}

			var table = new MetaTable(newFileTable);
			table.Columns.Add(new MetaColumn("Id", MetaColumnType.Guid, false, null));
			// Id is the primary key and is copied from the CustomField row. Later steps can then
			// link the data row back to the same Id.
			table.PrimaryKey = new MetaPrimaryKey(new[] { "Id" });
			table.Columns.Add(new MetaColumn("RecordVersion", MetaColumnType.Int32, false, new MetaDefaultValue(1)));
			table.Columns.Add(new MetaColumn("RecordCreatedAt", MetaColumnType.DateTime, true, null));
			table.Columns.Add(new MetaColumn("RecordModifiedAt", MetaColumnType.DateTime, true, null));
			table.Columns.Add(new MetaColumn("FileData", MetaColumnType.Binary, true, null));
			db.CreateTable(table);

			using (var cmd = db.CreateCommand())
			{
				// Only rows whose Name starts with "Binary:" are copied. RecordVersion is set to
				// the literal 1, and the old Value becomes FileData.
				cmd.CommandText = string.Format("insert into {0} ({1}, {2}, {3}, {4}, {5}) select {1}, 1, {3}, {4}, {6} from {7} where {8} like 'Binary:%'",
					db.QuoteTable(newFileTable),     // 0
					db.QuoteColumn("Id"),            // 1
					db.QuoteColumn("RecordVersion"), // 2
					db.QuoteColumn("RecordCreatedAt"), // 3
					db.QuoteColumn("RecordModifiedAt"), // 4
					db.QuoteColumn("FileData"),      // 5
					db.QuoteColumn("Value"),         // 6
					db.QuoteTable(oldFileTable),    // 7
					db.QuoteColumn("Name"));         // 8
				cmd.ExecuteNonQuery();
			}
			using (var cmd = db.CreateCommand())
			{
				// The binary payload is cleared from CustomField but the row is kept, because
				// MigrateFileAttachments still needs its Name, Id and owner.
				cmd.CommandText = string.Format("update {0} set {1} = null where {2} like 'Binary:%'",
					db.QuoteTable(oldFileTable),    // 0
					db.QuoteColumn("Value"),         // 1
					db.QuoteColumn("Name"));         // 2
				cmd.ExecuteNonQuery();
			}
		}

		[Update(UpdateGroup.AfterUpgrade, 13)]
		public void MigrateFileAttachments(Database db)
		{
			var oldFileTable = new MetaTableName("CustomField");
			var newFileTable = new MetaTableName("FileAttachment");

			using (var cmd = db.CreateCommand())
			{
				// Each expression drops the 7-character "Binary:" prefix: SQLite substr from
				// position 8, PostgreSQL right with -7, and SQL Server substring of len - 7
				// characters. For example, Name "Binary:report.pdf" gives FileName "report.pdf".
				string substrFunction = db.IsSqlite() ? "substr({0}, 8)" : db.IsPostgres() ? "right({0}, -7)" : "substring({0}, 8, len({0}) - 7)";
				string fileNameExpr = string.Format(substrFunction, db.QuoteColumn("Name"));
				// Id is written both as the new row's Id and as FileAttachmentDataId, so each
				// attachment points at the FileAttachmentData row that CopyFileAttachmentData
				// created with the same Id.
				cmd.CommandText = string.Format("insert into {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}) select {1}, {2}, {3}, {4}, {8}, {6}, {1} from {9} where {10} like 'Binary:%'",
					db.QuoteTable(newFileTable),     // 0
					db.QuoteColumn("Id"),            // 1
					db.QuoteColumn("RecordVersion"), // 2
					db.QuoteColumn("RecordCreatedAt"), // 3
					db.QuoteColumn("RecordModifiedAt"), // 4
					db.QuoteColumn("FileName"), // 5
					db.QuoteColumn("CredentialObjectId"), // 6
					db.QuoteColumn("FileAttachmentDataId"), // 7
					fileNameExpr, // 8
					db.QuoteTable(oldFileTable),    // 9
					db.QuoteColumn("Name"));         // 10
				cmd.ExecuteNonQuery();
			}
			using (var cmd = db.CreateCommand())
			{
				// The CustomField rows are deleted only after the insert has copied their Id,
				// version, dates, owner and name.
				cmd.CommandText = string.Format("delete from {0} where {1} like 'Binary:%'",
					db.QuoteTable(oldFileTable),    // 0
					db.QuoteColumn("Name"));         // 1
				cmd.ExecuteNonQuery();
			}
		}

		[Update(UpdateGroup.AfterUpgrade, 14)]
		public void PopulateAdministratorPermissionsForPasswordAgeReports(Database db)
		{
			PopulateAdministratorPermissionsFor(db, new PasswordReportsPermission());
		}

		[Update(UpdateGroup.AfterUpgrade, 15)]
		public void PopulateAdministratorPermissionsForAccessFrequencyReports(Database db)
		{
			PopulateAdministratorPermissionsFor(db, new AccessFrequencyReportPermission());
		}

		[Update(UpdateGroup.AfterUpgrade, 16)]
		public void PopulateAdministratorPermissionsForLoadReports(Database db)
		{
			PopulateAdministratorPermissionsFor(db, new LoadReportPermission());
		}

		[Update(UpdateGroup.AfterInitialise, 19)]
		public void AddViewOfflinePermissions(Database db)
		{
			var table = new MetaTableName("PermissionSet");
			string quotedTable = db.QuoteTable(table);

			string columnViewOffline = "ViewOffline";
			// Same seeding pattern as the proxy settings columns. ViewOffline starts equal to
			// ViewEntryPassword, and GrantViewOffline starts equal to GrantViewEntryPassword.
			if (!db.ColumnExists(table, columnViewOffline))
			{
				db.CreateColumn(table, new MetaColumn(columnViewOffline, MetaColumnType.Boolean, false, MetaDefaultValue.False));
				using (var cmd = db.CreateCommand())
				{
					cmd.CommandText = string.Format("update {0} set {1} = {2}", quotedTable, db.QuoteColumn(columnViewOffline), db.QuoteColumn("ViewEntryPassword"));
					cmd.ExecuteNonQuery();
				}
			}

			string columnGrantViewOffline = "GrantViewOffline";
			if (!db.ColumnExists(table, columnGrantViewOffline))
			{
				db.CreateColumn(table, new MetaColumn(columnGrantViewOffline, MetaColumnType.Boolean, false, MetaDefaultValue.False));
				using (var cmd = db.CreateCommand())
				{
					cmd.CommandText = string.Format("update {0} set {1} = {2}", quotedTable, db.QuoteColumn(columnGrantViewOffline), db.QuoteColumn("GrantViewEntryPassword"));
					cmd.ExecuteNonQuery();
				}
			}
		}

		[Update(UpdateGroup.AfterInitialise, 97)]
		public void UpgradeUsersToIdentity(Database db)
		{
			var migrator = new UsersToIdentityMigrator(db);
			// A missing SyncRoles or SyncInitialOnly setting, or one that ToNullableBool turns
			// into null, falls back to true.
			bool syncRoles = ConfigurationManager.AppSettings["SyncRoles"].ToNullableBool() ?? true;
			bool syncInitialOnly = ConfigurationManager.AppSettings["SyncInitialOnly"].ToNullableBool() ?? true;
			var roleTable = new MetaTableName("Role");
			// The nullable UserDirectoryId column is added to Role before the migrator runs.
			if (!db.ColumnExists(roleTable, "UserDirectoryId"))
			{
				db.CreateColumn(roleTable, new MetaColumn("UserDirectoryId", MetaColumnType.Guid, true, null));
			}
			migrator.MigrateEverything(false, false, 5, true);
			// The flag is set only after MigrateEverything returns, so it stays unset if migration
			// throws.
			_migratedUsersToIdentityThisTime = true;
		}

		[Update(UpdateGroup.AfterInitialise, 20)]
		public void RenamePermissionSetTable(Database db)
		{
			var newPSTable = new MetaTableName("CredObjAction");
			// An existing CredObjAction table means the rename already happened. Until it runs,
			// updates that look up PermissionSet by name still find the table.
			if (db.TableExists(newPSTable))
			{
				return;
			}
			var oldPSTable = new MetaTableName("PermissionSet");
			db.RenameTable(oldPSTable, newPSTable);
			db.CreateColumn(newPSTable, new MetaColumn("Class", MetaColumnType.String255, true, null));
			using (MelveTec.EnhancedCommand cmd = db.CreateCommand())
			{
				// Every existing row is tagged with Class "PermissionSet", passed as a parameter.
				// Rows added later get null unless their inserts set Class.
				cmd.CommandText = string.Format("update {0} set {1} = {2}", db.QuoteTable(newPSTable), db.QuoteColumn("Class"), cmd.Parameter("PermissionSet"));
				cmd.ExecuteNonQuery();
			}
		}

		[Update(UpdateGroup.AfterUpgrade, 17)]
		public void PopulateNotificationAndCommentPermissionColumns(Database db)
		{
			var credObjActionTable = new MetaTableName("CredObjAction");
			Guid psAdminId = DatabaseInitializer.DefaultPermSetAdminFull;
			Guid psAdminBlockId = DatabaseInitializer.DefaultPermSetAdminFullBlock;
			using (var cmd = db.CreateCommand())
			{
				// Placeholder {1} is one parameter holding true, reused for all four columns. Only
				// the two default full-administrator permission sets, matched by Id, are changed.
				cmd.CommandText = string.Format("update {0} set {2} = {1}, {3} = {1}, {4} = {1}, {5} = {1} where {6} = {7} or {6} = {8}",
					db.QuoteTable(credObjActionTable),
					cmd.Parameter(true),
					db.QuoteColumn("ModifyNotificationSettings"),
					db.QuoteColumn("ModifyCommentSettings"),
					db.QuoteColumn("GrantModifyNotificationSettings"),
					db.QuoteColumn("GrantModifyCommentSettings"),
					db.QuoteColumn("Id"),
					cmd.Parameter(psAdminId),
					cmd.Parameter(psAdminBlockId));
				cmd.ExecuteNonQuery();
			}
		}

		[Update(UpdateGroup.AfterUpgrade, 18)]
		public void PopulateAdministratorPermissionsForPasswordStrengthReports(Database db)
		{
			PopulateAdministratorPermissionsFor(db, new PasswordStrengthReportPermission());
		}

		private static string QuoteLiteral(string value)
		{
			// Wraps a value as an SQL string literal, doubling any single quotes: it's becomes
			// 'it''s', and null becomes ''.
			return "'" + (value ?? "").Replace("'", "''") + "'";
		}

		private void AlterCustomFieldColumnType(Database db, MetaTableName table, params string[] hexNames)
		{
			string valueName = "Value";
			// A random five-digit suffix keeps the temporary column name from clashing with an
			// existing column.
			string tempName = valueName + "Temp" + CoreRandom.GetInt32WithDigits(5);
			db.CreateColumn(table, new MetaColumn(tempName, MetaColumnType.StringText, true, null));

			string nameColumnQuoted = db.QuoteColumn("Name");
			bool isSqlite = db.IsSqlite();
			bool isPostgres = db.IsPostgres();
			string query = string.Format("update {0} set {1} = ", db.QuoteTable(table), db.QuoteColumn(tempName));
			// Listed names and "Binary:" or "CustomIcon:" rows are stored as hex text. SQLite hex
			// and SQL Server style 2 give uppercase hex, PostgreSQL encode gives lowercase, and
			// HexToBytes reads both.
			string selectHexStr = string.Format(isSqlite ? "hex({0})" : isPostgres ? "encode({0}, 'hex')" : "convert(varchar(max), cast({0} as varbinary(max)), 2)", db.QuoteColumn(valueName));
			string hexWhere = " where " + string.Join(" or ", hexNames.Select(m => nameColumnQuoted + " = " + QuoteLiteral(m))) + string.Format(" or {0} like 'Binary:%' or {0} like 'CustomIcon:%'", nameColumnQuoted);
			// Every other row is decoded into readable text: cast to text on SQLite, UTF-8 on
			// PostgreSQL, and style 0 on SQL Server.
			string selectStr = string.Format(isSqlite ? "cast({0} as text)" : isPostgres ? "convert_from({0}, 'UTF8')" : "convert(varchar(max), cast({0} as varbinary(max)), 0)", db.QuoteColumn(valueName));
			// This filter is the exact complement of hexWhere for non-null names. A row with a
			// null Name matches neither, so its temp value stays null.
			string strWhere = " where " + string.Join(" and ", hexNames.Select(m => nameColumnQuoted + " <> " + QuoteLiteral(m))) + string.Format(" and {0} not like 'Binary:%' and {0} not like 'CustomIcon:%'", nameColumnQuoted);
			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = query + selectHexStr + hexWhere;
				cmd.ExecuteNonQuery();
			}
			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = query + selectStr + strWhere;
				cmd.ExecuteNonQuery();
			}
			// The old column is dropped only after both updates fill the temp column, which then
			// takes the Value name.
			db.DropColumn(table, valueName);
			db.RenameColumn(table, tempName, valueName);
		}

		private static string ColorToHex(Color c)
		{
			// Alpha is dropped and each channel becomes two uppercase hex digits, so R 255, G 165,
			// B 0 gives "#FFA500".
			return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
		}

		private MetaTableName PopulateColorTable(Database db)
		{
			var colorTable = new MetaTableName("TemporaryColorTable");
			// Any table left from an earlier run is dropped, so its contents always match this
			// run's dictionary.
			if (db.TableExists(colorTable))
			{
				db.DropTable(colorTable);
			}
			var table = new MetaTable(colorTable);
			table.Columns.Add(new MetaColumn("HexString", MetaColumnType.String255, false, new MetaDefaultValue(MetaDefaultValueType.EmptyString, "#000000")));
			table.PrimaryKey = new MetaPrimaryKey(new[] { "HexString" });
			table.Columns.Add(new MetaColumn("HtmlString", MetaColumnType.String255, false, new MetaDefaultValue(MetaDefaultValueType.EmptyString, "Black")));
			db.CreateTable(table);

			// Only the named colours that the KnownColor enum lists between Transparent and
			// ButtonFace are kept, with both ends excluded.
			var knownColors = from m in ((KnownColor[])Enum.GetValues(typeof(KnownColor))).Cast<KnownColor>()
							  where (int)m > (int)KnownColor.Transparent && (int)m < (int)KnownColor.ButtonFace
							  select Color.FromKnownColor(m);
			var dictionary = new Dictionary<string, string>();
			foreach (var c in knownColors)
			{
				// Names sharing a hex value overwrite each other, so the later enum entry wins.
				// For example, Aqua and Cyan are both #00FFFF and Cyan is stored. This also keeps
				// HexString unique for its primary key.
				dictionary[ColorToHex(c)] = c.Name;
			}

			// This one is available as a web color but not as a winforms color
			dictionary["#D3D3D3"] = "LightGrey";

			string insertStart = string.Format("insert into {0} ({1}, {2}) values ", db.QuoteTable(colorTable), db.QuoteColumn("HexString"), db.QuoteColumn("HtmlString"));
			using (var cmd = db.CreateCommand())
			{
				// All pairs go into one multi-row insert, with each hex string and name passed as
				// its own parameter.
				var items = dictionary.Select(pair => string.Format("({0}, {1})", cmd.Parameter(pair.Key), cmd.Parameter(pair.Value))).ToList();
				cmd.CommandText = insertStart + string.Join(", ", items);
				cmd.ExecuteNonQuery();
			}
			return colorTable;
		}

		private void MakeCustomFieldColorsReadable(Database db, MetaTableName table, MetaTableName colorTable, params string[] rgbNames)
		{
			string quotedName = db.QuoteColumn("Name");
			string quotedTable = db.QuoteTable(table);
			string query = string.Format("update {0} set {1} = ", quotedTable, db.QuoteColumn("Value"));
			string tableWhere = "(" + string.Join(" or ", rgbNames.Select(m => string.Format("{0}.{1} = {2}", quotedTable, quotedName, QuoteLiteral(m)))) + ")";
			using (var cmd = db.CreateCommand())
			{
				// SQLite uses a correlated subquery, and the exists check keeps rows with no
				// matching hex from being set to null. Other engines join the colour table with
				// update … from, which only touches matching rows. Matching is an exact string
				// compare against the uppercase keys.
				cmd.CommandText = db.IsSqlite()
					? query + string.Format("(select {0} from {1} where {2} = {3}.{4}) where {5} and exists (select * from {1} where {2} = {3}.{4})",
						 db.QuoteColumn("HtmlString"),    // 0
						 db.QuoteTable(colorTable),      // 1
						 db.QuoteColumn("HexString"),     // 2
						 quotedTable,                // 3
						 db.QuoteColumn("Value"),         // 4
						 tableWhere)                       // 5
					: query + string.Format("h.{0} from {1} h where {2} and {3}.{4} = h.{5}",
						 db.QuoteColumn("HtmlString"),    // 0
						 db.QuoteTable(colorTable),      // 1
						 tableWhere,                       // 2
						 quotedTable,                // 3
						 db.QuoteColumn("Value"),         // 4
						 db.QuoteColumn("HexString"));    // 5
				cmd.ExecuteNonQuery();
			}
		}

		private void FixAutoTypeEnabled(Database db, MetaTableName table)
		{
			// The first pass sets 'True' where Value is neither '00' nor '00000000'. The second
			// sets 'False' where it is either. In this order the new 'True' values fail the second
			// filter. Reversed, the fresh 'False' values would fail both zero tests and be turned
			// into 'True'. A null Value fails both filters and is left as is.
			string[][] args = new [] { new[] { "True", "<>", "and" }, new [] { "False", "=", "or" } };
			foreach (var arg in args)
			{
				using (var cmd = db.CreateCommand())
				{
					cmd.CommandText = string.Format("update {0} set {1} = '{2}' where {3} = 'AutoTypeEnabled' and ({1} {4} '00' {5} {1} {4} '00000000')",
						db.QuoteTable(table),
						db.QuoteColumn("Value"),
						arg[0],
						db.QuoteColumn("Name"),
						arg[1],
						arg[2]);
					cmd.ExecuteNonQuery();
				}
			}
		}

		private static void HexToBytes(string str, byte[] bytes)
		{
			int num = bytes.Length;
			for (int i = 0; i < num; i++)
			{
				// Reads exactly 2 × bytes.Length characters, high digit first. A shorter string
				// throws, and extra characters are ignored.
				char c = str[i << 1];
				char c2 = str[(i << 1) + 1];
				// Subtracting '0', '7' or 'W' maps digits, uppercase and lowercase letters to
				// 0–15. 'A' − '7' is 10 and 'a' − 'W' is 10, so "fF" gives 15 and 15, that is byte
				// 255.
				int num2 = (int)(c - ((c < 'A') ? '0' : ((c < 'a') ? '7' : 'W')));
				int num3 = (int)(c2 - ((c2 < 'A') ? '0' : ((c2 < 'a') ? '7' : 'W')));
				bytes[i] = (byte)((num2 << 4) + num3);
			}
		}

		private static string GuidHexToString(string str)
		{
			if (str.Length != 32)
			{
				throw new Exception("Invalid guid hex string " + str);
			}
			byte[] bytes = new byte[16];
			HexToBytes(str, bytes);
			// The Guid byte constructor reads its first three fields little-endian. The resulting
			// string therefore shows the first 4, 2 and 2 bytes in reverse of the hex order.
			return new Guid(bytes).ToString();
		}

		private static string HexToBase64(string str)
		{
			// The byte count is half the length, so an odd final character is dropped.
			int num = str.Length >> 1;
			byte[] bytes = new byte[num];
			HexToBytes(str, bytes);
			return Convert.ToBase64String(bytes);
		}

		private static string IntHexToString(string str)
		{
			byte[] bytes = new byte[4];
			HexToBytes(str, bytes);
			// The bytes are read as a little-endian Int32, so "0A000000" gives 10. A set high bit
			// in the fourth byte yields a negative number.
			int value = bytes[0] + (bytes[1] << 8) + (bytes[2] << 16) + (bytes[3] << 24);
			return value.ToString();
		}

		private void ConvertCustomField(Database db, MetaTableName table, bool includeRev, string comparison, string name, Func<string, string> convert)
		{
			using (var readCmd = db.CreateCommand())
			{
				// Audit tables carry a REV column, and their rows are matched on both Id and REV.
				string revC = includeRev ? string.Format(", {0}", db.QuoteColumn("REV")) : "";
				readCmd.CommandText = string.Format("select {0}{1}, {2} from {3} where {4} {5} {6}",
				   db.QuoteColumn("Id"),  // 0
				   revC,  // 1
				   db.QuoteColumn("Value"),     // 2
				   db.QuoteTable(table),       // 3
				   db.QuoteColumn("Name"),      // 4
				   comparison,                  // 5
				   QuoteLiteral(name));        // 6
				// All matching rows are loaded into a DataTable first, so no reader is still open
				// while the per-row updates run.
				var reader = readCmd.ExecuteDataTable();
				foreach (DataRow row in reader.Rows)
				{
					var id = (Guid)row["Id"];
					var rev = includeRev ? (long)row["REV"] : 1L;
					// The convert delegate gets each Value as a string and returns its
					// replacement, which is written back as a parameter. The comparison argument
					// is inserted into the SQL as written, for example = or like.
					var val = (string)row["Value"];
					var newVal = convert(val);
					using (var cmd = db.CreateCommand())
					{
						string rev2C = includeRev ? string.Format(" and {0} = {1}", db.QuoteColumn("REV"), rev) : "";
						cmd.CommandText = string.Format("update {0} set {1} = {2} where {3} = {4}{5}",
							db.QuoteTable(table),       // 0
							db.QuoteColumn("Value"),     // 1
							cmd.Parameter(newVal),      // 2
							db.QuoteColumn("Id"),        // 3
							cmd.Parameter(id),          // 4
							rev2C);                     // 5
						cmd.ExecuteNonQuery();
					}
				}
			}
		}

		private void FixColorHexOrder(Database db, MetaTableName table, params string[] rgbNames)
		{
			using (var cmd = db.CreateCommand())
			{
				string quotedName = db.QuoteColumn("Name");
				string quotedVal = db.QuoteColumn("Value");
				string query = string.Format("update {0} set {1} = ", db.QuoteTable(table), quotedVal);
				string concat = db.IsMssql() ? "+" : "||";
				string substr = db.IsMssql() ? "substring" : "substr";
				// Swaps the first three two-character pairs: a Value of "0080FF" becomes "#" +
				// "FF" + "80" + "00" = "#FF8000". SQL Server uses + and substring, and the other
				// engines use || and substr.
				string selectHex = string.Format("'#' {0} {1}({2}, 5, 2) {0} {1}({2}, 3, 2) {0} {1}({2}, 1, 2)", concat, substr, quotedVal);
				string where = " where " + string.Join(" or ", rgbNames.Select(m => string.Format("{0} = {1}", quotedName, QuoteLiteral(m))));
				cmd.CommandText = query + selectHex + where;
				cmd.ExecuteNonQuery();
			}
		}
	}
}
