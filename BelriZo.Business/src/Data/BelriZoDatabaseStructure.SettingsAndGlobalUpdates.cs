using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using MelveTec;
using Pleasant.Security;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
	public partial class BelriZoDatabaseStructure : ModelDatabaseStructure
	{
		#region Update - PopulateViewSecurityPermissionColumns

		[Update(UpdateGroup.Settings, 143)]
		public void PopulateViewSecurityPermissionColumns(Database db)
		{
			PopulateAdministratorPermissionsFor(db, new ViewRecordedSessionsPermission());
		}

		#endregion

		#region Update - CopyEmailDetails

		[Update(UpdateGroup.Global, 146)]
		public void CopyEmailDetails(Database db)
		{
			var emailSettings = new MetaTableName(null, "EmailSettings");
			var emailDetails = new MetaTableName(null, "EmailDetails");

			// The update runs only when the source exists and the target does not, so a database
			// without EmailSettings, or one that already has EmailDetails, is left unchanged, and
			// a second run does nothing.
			if (!db.TableExists(emailSettings))
				return;
			if (db.TableExists(emailDetails))
				return;

			DataTable allEmailSettings;

			// The new table has a Guid key and bookkeeping columns, with RecordVersion defaulting
			// to 1. It has a single address column, the three flags and the count from
			// EmailSettings, and a nullable EmailSettingsId pointing back to the source row.
			var table = new MetaTable(emailDetails);
			table.Columns.Add(new MetaColumn("Id", MetaColumnType.Guid, false, null));
			table.PrimaryKey = new MetaPrimaryKey("Id");

			table.Columns.Add(new MetaColumn("RecordVersion", MetaColumnType.Int32, false, new MetaDefaultValue(1)));
			table.Columns.Add(new MetaColumn("RecordCreatedAt", MetaColumnType.DateTime, true, null));
			table.Columns.Add(new MetaColumn("RecordModifiedAt", MetaColumnType.DateTime, true, null));

			table.Columns.Add(new MetaColumn("EmailAddress", MetaColumnType.String255, false, null));
			table.Columns.Add(new MetaColumn("SecurityAlertsEmail", MetaColumnType.Boolean, false, null));
			table.Columns.Add(new MetaColumn("MajorVersionsEmail", MetaColumnType.Boolean, false, null));
			table.Columns.Add(new MetaColumn("MinorVersionsEmail", MetaColumnType.Boolean, false, null));
			table.Columns.Add(new MetaColumn("EmailsPerYear", MetaColumnType.Int32, false, null));
			table.Columns.Add(new MetaColumn("EmailSettingsId", MetaColumnType.Guid, true, null));

			// The table is created before the source is read, so it exists even when EmailSettings
			// has no rows.
			db.CreateTable(table);

			using (var statement = db.CreateCommand())
			{
				// Only the id, the three addresses, the flags and the count are read; no other
				// EmailSettings column is carried over.
				statement.CommandText =
					string.Format("SELECT {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7} FROM {8} ",
						db.QuoteColumn("Id"), db.QuoteColumn("EmailAddress1"),
						db.QuoteColumn("EmailAddress2"), db.QuoteColumn("EmailAddress3"),
						db.QuoteColumn("SecurityAlertsEmail"), db.QuoteColumn("MajorVersionsEmail"),
						db.QuoteColumn("MinorVersionsEmail"), db.QuoteColumn("EmailsPerYear"),
						db.QuoteTable(emailSettings)
						);
				allEmailSettings = statement.ExecuteDataTable();
			}

			// Each settings row yields up to three detail rows, one per non-empty address, all
			// sharing that row's flags, count and Id. For example, addresses "A", null and ""
			// produce one detail row, for "A".
			foreach (DataRow row in allEmailSettings.Select())
			{
				// DBNull is mapped to null, so IsNullOrEmpty below skips missing addresses as well
				// as empty ones.
				string Address1 = row["EmailAddress1"] is DBNull ? null : (string)row["EmailAddress1"];
				string Address2 = row["EmailAddress2"] is DBNull ? null : (string)row["EmailAddress2"];
				string Address3 = row["EmailAddress3"] is DBNull ? null : (string)row["EmailAddress3"];
				bool SecurityAlerts = (bool)row["SecurityAlertsEmail"];
				bool MajorVersionAlerts = (bool)row["MajorVersionsEmail"];
				bool MinorVersionAlerts = (bool)row["MinorVersionsEmail"];
				int EmailsPerYear = (int)row["EmailsPerYear"];
				Guid Id = (Guid)row["Id"];

				if (!string.IsNullOrEmpty(Address1))
				{
					// Each detail row gets a fresh Guid, so the same address in two slots gives
					// two rows.
					Guid DetailsId = Guid.NewGuid();
					using (var statement = db.CreateCommand())
					{
						// Placeholder 13 appears twice, so RecordCreatedAt and RecordModifiedAt
						// share one DateTime.Now parameter, and RecordVersion is written
						// explicitly as 1. Values travel as statement parameters; only quoted
						// names are formatted into the text.
						statement.CommandText = string.Format(
							"insert into {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10})" +
							" VALUES ( {11}, {12}, {13}, {13}, {14}, {15}, {16}, {17}, {18}, {19} )",
								db.QuoteTable(emailDetails),
								db.QuoteColumn("Id"), db.QuoteColumn("RecordVersion"),
								db.QuoteColumn("RecordCreatedAt"), db.QuoteColumn("RecordModifiedAt"),
								db.QuoteColumn("EmailAddress"), db.QuoteColumn("SecurityAlertsEmail"),
								db.QuoteColumn("MajorVersionsEmail"), db.QuoteColumn("MinorVersionsEmail"),
								db.QuoteColumn("EmailsPerYear"), db.QuoteColumn("EmailSettingsId"),
								statement.Parameter(DetailsId), statement.Parameter(1),
								statement.Parameter(DateTime.Now), statement.Parameter(Address1),
								statement.Parameter(SecurityAlerts), statement.Parameter(MajorVersionAlerts),
								statement.Parameter(MinorVersionAlerts), statement.Parameter(EmailsPerYear),
								statement.Parameter(Id)
							);
						statement.ExecuteNonQuery();
					}
				}
				// Same insert as above for the second address; the three blocks differ only in the
				// address variable, so a column change must be made in all three.
				if (!string.IsNullOrEmpty(Address2))
				{
					Guid DetailsId = Guid.NewGuid();
					using (var statement = db.CreateCommand())
					{
						statement.CommandText = string.Format(
							"insert into {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10})" +
							" VALUES ( {11}, {12}, {13}, {13}, {14}, {15}, {16}, {17}, {18}, {19} )",
								db.QuoteTable(emailDetails),
								db.QuoteColumn("Id"), db.QuoteColumn("RecordVersion"),
								db.QuoteColumn("RecordCreatedAt"), db.QuoteColumn("RecordModifiedAt"),
								db.QuoteColumn("EmailAddress"), db.QuoteColumn("SecurityAlertsEmail"),
								db.QuoteColumn("MajorVersionsEmail"), db.QuoteColumn("MinorVersionsEmail"),
								db.QuoteColumn("EmailsPerYear"), db.QuoteColumn("EmailSettingsId"),
								statement.Parameter(DetailsId), statement.Parameter(1),
								statement.Parameter(DateTime.Now), statement.Parameter(Address2),
								statement.Parameter(SecurityAlerts), statement.Parameter(MajorVersionAlerts),
								statement.Parameter(MinorVersionAlerts), statement.Parameter(EmailsPerYear),
								statement.Parameter(Id)
							);
						statement.ExecuteNonQuery();
					}
				}
				// Third address, same insert.
				if (!string.IsNullOrEmpty(Address3))
				{
					Guid DetailsId = Guid.NewGuid();
					using (var statement = db.CreateCommand())
					{
						statement.CommandText = string.Format(
							"insert into {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10})" +
							" VALUES ( {11}, {12}, {13}, {13}, {14}, {15}, {16}, {17}, {18}, {19} )",
								db.QuoteTable(emailDetails),
								db.QuoteColumn("Id"), db.QuoteColumn("RecordVersion"),
								db.QuoteColumn("RecordCreatedAt"), db.QuoteColumn("RecordModifiedAt"),
								db.QuoteColumn("EmailAddress"), db.QuoteColumn("SecurityAlertsEmail"),
								db.QuoteColumn("MajorVersionsEmail"), db.QuoteColumn("MinorVersionsEmail"),
								db.QuoteColumn("EmailsPerYear"), db.QuoteColumn("EmailSettingsId"),
								statement.Parameter(DetailsId), statement.Parameter(1),
								statement.Parameter(DateTime.Now), statement.Parameter(Address3),
								statement.Parameter(SecurityAlerts), statement.Parameter(MajorVersionAlerts),
								statement.Parameter(MinorVersionAlerts), statement.Parameter(EmailsPerYear),
								statement.Parameter(Id)
							);
						statement.ExecuteNonQuery();
					}
				}
			}
		}

		#endregion

		#region Update - PopulateTemplatePermission

		[Update(UpdateGroup.Settings, 148)]
		public void PopulateTemplatePermission(Database db)
		{
			PopulateAdministratorPermissionsFor(db, new TemplatePermission());

		}

		#endregion

		#region Update - Obfuscate Reset Answers

		[Update(UpdateGroup.Global, 147)]
		public void ObfuscateResetAnswers(Database db)
		{
			var answerTable = new MetaTableName(null, "ExpectedAnswer");
			// Returns without change when ExpectedAnswer is absent.
			if (!db.TableExists(answerTable))
				return;

			using (var select = db.CreateCommand())
			{
				string answerColumn = db.QuoteColumn("AnswerText");
				// The select text is set here but executed only after the column change below, so
				// it reads the already converted binary values that Field<Byte[]> expects.
				select.CommandText =
				String.Format("select {0}, {1} from {2}", db.QuoteColumn("Id"), answerColumn, db.QuoteTable(answerTable));

				// Converts AnswerText to binary, turning each string into its UTF-8 bytes; null
				// stays null, and any non-string value also becomes null through the as cast.
				db.AlterColumnType(answerTable,
					"AnswerText", MetaColumnType.Binary,
					value =>
					{
						var str = value as String;
						return str == null ? null : UTF8Encoding.UTF8.GetBytes(str);
					}
				);

				foreach (DataRow row in select.ExecuteDataTable().Select())
				{
					Byte[] plainText = row.Field<Byte[]>("AnswerText");
					// Rows with a null answer are skipped and keep their null.
					if (plainText == null) continue;

					var encrypted = Obfuscation.ObfuscateToBytes(plainText);

					// Each row is updated by its Id, replacing the plain UTF-8 bytes left by the
					// conversion with the transformed bytes.
					using (var statement = db.CreateCommand())
					{
						statement.CommandText =
						String.Format(
							@"update {0} set {1}={2} where {3}={4}",
							db.QuoteTable(answerTable), answerColumn, statement.Parameter(encrypted),
							db.QuoteColumn("Id"), statement.Parameter(row.Field<Guid>("Id"))
						);

						statement.ExecuteNonQuery();
					}
				}
			}
		}

		#endregion

		#region Update - Admin permissions for CredentialAccessReport

		/// <summary>
		/// Two permissions are granted under one update number, so both are applied together.
		/// </summary>
		[Update(UpdateGroup.Settings, 150)]
		public void PopulateAdministratorPermissionForCredentialAccessReport(Database db)
		{
			PopulateAdministratorPermissionsFor(db, new CredentialAccessReportPermission());
			PopulateAdministratorPermissionsFor(db, new UserAccessHistoryReportPermission());
		}

		#endregion

		public override ModelInformation GetModelInformation()
		{
			return BelriZoModelHelper.GetModelInfo();
		}

		/// <summary>
		/// Several keys share a target; for example Access, Credential, CredentialGroup and
		/// ProxyCredential all map to CredentialObject, and Role and User map to themselves.
		/// </summary>
		private readonly Dictionary<string, string> _eventTypeMap = new Dictionary<string, string>
		{
			{ "Access", "CredentialObject" },
			{ "ClientConfig", "ClientConfig" },
			{ "CommentTrigger", "CredObjAction" },
			{ "ConfigRule", "ClientConfig" },
			{ "Credential", "CredentialObject" },
			{ "CredentialGroup", "CredentialObject" },
			{ "Notification", "Notification" },
			{ "NotificationTrigger", "CredObjAction" },
			{ "PasswordAutoChange", "CredentialHost" },
			{ "Permission", "CredObjAction" },
			{ "PermissionSet", "CredObjAction" },
			{ "ProxyCredential", "CredentialObject" },
			{ "RequireComment", "CredObjAction" },
			{ "Role", "Role" },
			{ "User", "User" }
		};

		private static byte[] _pngHeaderBytes = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
		private static string _pngHeaderBase64 = "iVBORw0k";
		private static string _pngBlankBase64 = "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVQI12OYefMVVsQwtCQA6+6XAd0fQPYAAAAASUVORK5CYII=";

		/// <summary>
		/// Carries a row id, an item path and JSON text; the constructor turns null strings into
		/// empty ones, so readers need no null checks.
		/// </summary>
		private class SettingsEventInfo
		{
			public SettingsEventInfo(Guid id, string itemPath, string jsonString)
			{
				Id = id;
				ItemPath = itemPath ?? "";
				JsonString = jsonString ?? "";
			}

			public Guid Id { get; set; }
			public string ItemPath { get; set; }
			public string JsonString { get; set; }
		}

		/// <summary>
		/// Like SettingsEventInfo without the path; null JSON is stored as empty.
		/// </summary>
		private class UpdateEventInfo
		{
			public UpdateEventInfo(Guid id, string jsonString)
			{
				Id = id;
				JsonString = jsonString ?? "";
			}

			public Guid Id { get; set; }
			public string JsonString { get; set; }
		}

		/// <summary>
		/// Pairs an id with a name, storing a null name as empty.
		/// </summary>
		private class RequireCommentEventInfo
		{
			public RequireCommentEventInfo(Guid id, string name)
			{
				Id = id;
				Name = name ?? "";
			}

			public Guid Id { get; set; }
			public string Name { get; set; }
		}
	}
}
