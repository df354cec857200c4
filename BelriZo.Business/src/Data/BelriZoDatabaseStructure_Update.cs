/*
 * Upgrade steps for the BelriZo database model, each tagged with an Update attribute that gives a
 * group and a number, plus private helpers for restructuring the audit events.
 * UpdateAuditEventStorage rewrites rows of the AuditEvent table in place. It first copies ItemId
 * and ItemPath into per-type columns, then looks up event type ids through GetEventIdMap. For each
 * group of event types, it pulls values out of the JsonString column into their own columns
 * through UpdateEvents, GenUpdateEventsMiddles and FindInJson. Each helper first reads the rows it
 * needs into memory and then issues one parameterised update per row. The other steps grant
 * administrator permissions, fill null trigger ids, run the templating and identity migrators, and
 * split Q&A image data into a separate AnswerMedia table.
 */
namespace BelriZo.Business.Data
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;

	using Pleasant.Security;
	using MelveTec;
	using Pleasant.Templating.Migration;
	using BeltaTor.Migration;

	/// <summary>
	/// Defines the structure of the database.
	/// </summary>
	public partial class BelriZoDatabaseStructure : ModelDatabaseStructure
	{
		#region Support methods for UpdateAuditEventStorage
		/* UpdateAuditEventStorage
		 * 
		 * 1. Migrate the current fields which contain id's to the generics
		 * 2. Update EventClasses with the new event class that we are calling it
		 * 
		 * 3. Get the mapping of old event id's to the new event id's.
		 *    3. Update all the denied events to remove the columns that 
		 *       are not applicable. (CredentialObjectName should be cleared)
		 *       
		 * 4. All message fields which are embedded in the strings need to
		 *    be moved into the their normal columns
		 *    
		 *    4. LoggingSettingsChange, GlobalSettingsChange
		 *       extract event and setting tokens
		 *       
		 *    5. Access Row added/deleted
		 *       extract accessLevel, user and role
		 *       
		 *    6. Config Rules created, updated, deleted
		 *       extract user and role
		 *       
		 *    7. Private folder created
		 *       extract for
		 *       
		 *    8. Object moved to folder
		 *       extract newParent
		 *       
		 *    9. Requires Comment
		 *       extract entryOrFolder
		 *       
		 *   10. Role Sub-Role
		 *       extract subRole
		 *       
		 *   11. User - Role
		 *       extract role
		 */

		static void UpdateSettingsEvents(
			Database db,
			Guid settingsId,
			string name )
		{
			// Copies each settings event's ItemPath into its JsonString under the key given by
			// name. All rows whose AssignedEventTypeId equals settingsId are read in one query
			// before any of them is updated.
			var tbl = new MetaTableName( null, "AuditEvent" );
			var items = new List<SettingsEventInfo>();
			using( var cmd = db.CreateCommand() )
			{
				cmd.CommandText = string.Format
				(
					"select {0}, {1}, {2} from {3} where {4} = {5}",
					db.QuoteColumn( "Id" ),
					db.QuoteColumn( "ItemPath" ),
					db.QuoteColumn( "JsonString" ),
					db.QuoteTable( tbl ),
					db.QuoteColumn( "AssignedEventTypeId" ),
					cmd.Parameter( settingsId )
				);
				items = cmd.ExecuteDataTable().AsEnumerable()
					.Select( m => new SettingsEventInfo(
						m.Field<Guid>( 0 ),
						m.Field<string>( 1 ),
						m.Field<string>( 2 ) ) )
					.ToList();
			}
			// Rows with an empty ItemPath are left untouched. The test compares only against the
			// empty string.
			foreach( var item in
				items.Where( m => m.ItemPath != "" ) )
			{
				// The new pair goes first, and the old object's contents are appended after
				// dropping their first character, which expects the stored JSON to begin with an
				// opening brace. For example, a stored {"a":"b"} becomes { + pair + , + "a":"b"},
				// while an empty JsonString gives { + pair + }.
				var part1 = "{" + AuditData.MakeJsonPair( name, item.ItemPath );
				var newJsonString = ( item.JsonString == "" ) ?
					part1 + "}" :
					part1 + "," + item.JsonString.Substring( 1 );
				using( var cmd = db.CreateCommand() )
				{
					cmd.CommandText = string.Format
					(
						"update {0} set {1} = {2} where {3} = {4}",
						db.QuoteTable( tbl ),
						db.QuoteColumn( "JsonString" ),
						cmd.Parameter( newJsonString ),
						db.QuoteColumn( "Id" ),
						cmd.Parameter( item.Id )
					);
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Finds a string value for key in flat JSON text by plain text search instead of parsing.
		/// It returns null when the key text is absent, when nothing follows the value's opening
		/// quote, or when no closing quote follows.
		/// </summary>
		static string FindInJson( string jsonString, string key )
		{
			// Length of the search text: the key plus its two quotes, the colon and the value's
			// opening quote. For the key user this is 4 + 4 = 8.
			var keyDoubleQuoteColonDoubleQuote = key.Length + 4;

			var search = "\"" + key + "\":\"";
			var firstSpot = jsonString.IndexOf(
				search,
				StringComparison.InvariantCulture );

			if( firstSpot == -1 )
				return null;

			// Worked example: in {"user":"bob"} the search text starts at index 1, so the value
			// starts at 9. The next quote is at 12, and Substring(9, 3) returns bob.
			var afterSearchSpot = firstSpot + keyDoubleQuoteColonDoubleQuote;

			if( afterSearchSpot >= jsonString.Length )
				return null;

			// The value ends at the next double quote. Because the search text includes the
			// value's opening quote, a key whose value is a number or an object never matches.
			var valueEnd = jsonString.IndexOf( '"', afterSearchSpot );

			if( valueEnd == -1 )
				return null;

			return jsonString.Substring( afterSearchSpot, valueEnd - afterSearchSpot );
		}

		/// <summary>
		/// Builds the column assignments for one update. For each changes entry, the JSON key (Key)
		/// is looked up in jsonString, and a found value becomes Column = parameter for the column
		/// named by Value. Parameters are registered on cmd, so the returned text must run on that
		/// same command.
		/// </summary>
		static List<string> GenUpdateEventsMiddles(
			Database db,
			EnhancedCommand cmd,
			string jsonString,
			Dictionary<string, string> changes )
		{
			var result = new List<string>();

			// A key missing from this row's JSON adds no assignment, so its column keeps its
			// current value. An empty result means there is nothing to update.
			foreach( var kvp in changes )
			{
				var value = FindInJson( jsonString, kvp.Key );
				if( value == null )
					continue;
				result.Add(
					db.QuoteColumn( kvp.Value ) +
					" = " +
					cmd.Parameter( value ) );
			}

			return result;
		}

		/// <summary>
		/// Moves JSON values into columns for each audit event whose AssignedEventTypeId is in
		/// eventIds. With onlySuccess set, only rows with Status Success are included. All matching
		/// rows are read in one query, then each gets its own update built by
		/// GenUpdateEventsMiddles.
		/// </summary>
		static void UpdateEvents(
			Database db,
			Guid[] eventIds,
			Dictionary<string, string> changes,
			bool onlySuccess = false )
		{
			// An empty id list would leave the where clause empty, so the method returns before
			// building any SQL.
			if( !eventIds.Any() )
				return;

			var tbl = new MetaTableName( null, "AuditEvent" );
			var items = new List<UpdateEventInfo>();
			using( var cmd = db.CreateCommand() )
			{
				var part1 = string.Format
				(
					"select {0}, {1} from {2} where (",
					db.QuoteColumn( "Id" ),
					db.QuoteColumn( "JsonString" ),
					db.QuoteTable( tbl )
				);
				var quotedAetId = db.QuoteColumn( "AssignedEventTypeId" );
				// One equality per id, joined with or. With two ids the filter reads
				// (AssignedEventTypeId = p1 or AssignedEventTypeId = p2).
				var queries = eventIds
					.Select( m => quotedAetId + " = " + cmd.Parameter( m ) )
					.ToList();
				// The closing parenthesis after the or-list makes the Status test apply to every
				// id, since and binds tighter than or.
				var suffix = onlySuccess
						? string.Format
						(
							") and {0} = {1}",
							db.QuoteColumn( "Status" ),
							cmd.Parameter( "Success" )
						)
						: ")";
				cmd.CommandText = part1 + string.Join( " or ", queries ) + suffix;
				items = cmd.ExecuteDataTable().AsEnumerable()
					.Select( m => new UpdateEventInfo(
						m.Field<Guid>( 0 ),
						m.Field<string>( 1 ) ) )
					.ToList();
			}
			foreach( var item in items )
			{
				using( var cmd = db.CreateCommand() )
				{
					// Each row gets a fresh command because GenUpdateEventsMiddles registers its
					// value parameters on the command it is given.
					var part1 = string.Format( "update {0} set ", db.QuoteTable( tbl ) );
					var queries = GenUpdateEventsMiddles( db, cmd, item.JsonString, changes );
					// A row whose JSON holds none of the keys is skipped, which avoids an update
					// with an empty set list.
					if( !queries.Any() )
						continue;
					var part2 = string.Format
					(
						" where {0} = {1}",
						db.QuoteColumn( "Id" ),
						cmd.Parameter( item.Id )
					);
					cmd.CommandText = part1 + string.Join( ", ", queries ) + part2;
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Cuts CredObjActionName down to the text before its first colon, on rows whose event
		/// class is AuditRequireCommentEvent. For example, abc:def becomes abc. Values without a
		/// colon are left as they are.
		/// </summary>
		void UpdateRequireCommentEvents( Database db )
		{
			var tblAuditEvent = new MetaTableName( null, "AuditEvent" );

			var items = new List<RequireCommentEventInfo>();
			using( var cmd = db.CreateCommand() )
			{
				cmd.CommandText = string.Format
				(
					"select {0}, {1} from {2} where {3} = {4}",
					db.QuoteColumn( "Id" ),
					db.QuoteColumn( "CredObjActionName" ),
					db.QuoteTable( tblAuditEvent ),
					db.QuoteColumn( "EventClass" ),
					cmd.Parameter( "AuditRequireCommentEvent" )
				);
				items = cmd.ExecuteDataTable().AsEnumerable()
					.Select( m => new RequireCommentEventInfo(
						m.Field<Guid>( 0 ),
						m.Field<string>( 1 ) ) )
					.ToList();
			}

			foreach( var item in items )
			{
				var colonSpot = item.Name.IndexOf( ':' );
				if( colonSpot == -1 )
					continue;
				var s = item.Name.Substring( 0, colonSpot );
				using( var cmd = db.CreateCommand() )
				{
					cmd.CommandText = string.Format
					(
						"update {0} set {1} = {2} where {3} = {4}",
						db.QuoteTable( tblAuditEvent ),
						db.QuoteColumn( "CredObjActionName" ),
						cmd.Parameter( s ),
						db.QuoteColumn( "Id" ),
						cmd.Parameter( item.Id )
					);
					cmd.ExecuteNonQuery();
				}
			}
		}
		#endregion

		/// <summary>
		/// Break appart the data in the audit events table into a more
		/// logical storage format
		/// </summary>
		[Update( UpdateGroup.Upgrade, 127 )]
		public void UpdateAuditEventStorage( Database db )
		{
			// Every step below updates AuditEvent in place. After the first loop, each step
			// selects rows by event type ids taken from the map returned by GetEventIdMap.
			var tblAuditEvent = new MetaTableName( null, "AuditEvent" );

			// migrate the current fields which contain id's to the generics

			foreach( var kvp in _eventTypeMap )
			{
				using( var cmd = db.CreateCommand() )
				{
					// For an _eventTypeMap entry with key X and value Y, rows of class AuditXEvent
					// get ItemId copied into YId and ItemPath copied into YName.
					var eventClass = "Audit" + kvp.Key + "Event";
					var idField = kvp.Value + "Id";
					var nameField = kvp.Value + "Name";
					cmd.CommandText = string.Format
					(
						"update {0} set {1} = {2}, {3} = {4} where {5} = {6}",
						db.QuoteTable( tblAuditEvent ),
						db.QuoteColumn( idField ),
						db.QuoteColumn( "ItemId" ),
						db.QuoteColumn( nameField ),
						db.QuoteColumn( "ItemPath" ),
						db.QuoteColumn( "EventClass" ),
						cmd.Parameter( eventClass )
					);
					cmd.ExecuteNonQuery();
				}
			}

			// get the event id map

			var map = GetEventIdMap( db );

			// update denied events

			{
				// For denied credential and group creation events (Status Denied only), ItemId and
				// ItemPath move into the parent-object columns, and the credential-object id and
				// name are cleared.
				var deniedEvents = GetEventIds( map, new[]
				{
					AuditEventBase.CredentialCreatedIdentifier,
					AuditEventBase.CredentialGroupCreatedIdentifier,
				} );
				foreach( var deniedEvent in deniedEvents )
				{
					using( var cmd = db.CreateCommand() )
					{
						cmd.CommandText = string.Format
						(
							"update {0} set {1} = {2}, {3} = {4}, {5} = {6}, {7} = {8} where {9} = {10} and {11} = {12}",
							db.QuoteTable( tblAuditEvent ),
							db.QuoteColumn( "ParentCredentialObjectId" ),
							db.QuoteColumn( "ItemId" ),
							db.QuoteColumn( "ParentCredentialObjectName" ),
							db.QuoteColumn( "ItemPath" ),
							db.QuoteColumn( "CredentialObjectId" ),
							cmd.Parameter( DBNull.Value ),
							db.QuoteColumn( "CredentialObjectName" ),
							cmd.Parameter( DBNull.Value ),
							db.QuoteColumn( "AssignedEventTypeId" ),
							cmd.Parameter( deniedEvent ),
							db.QuoteColumn( "Status" ),
							cmd.Parameter( "Denied" )
						);
						cmd.ExecuteNonQuery();
					}
				}
			}

			// LoggingSettingsChanged

			{
				// GetEventId gives a nullable id. When an event type is absent from the map the
				// result is null, and the steps for that type are skipped.
				var eventId = GetEventId( map, AuditEventBase.LoggingSettingsChangedIdentifier );

				// GlobalSettingsChanged

				var settingId = GetEventId( map, AuditEventBase.GlobalSettingsChangedIdentifier );

				// Remove all bad UserName columns for the settings events

				var settingsEventIds = new[] { eventId, settingId }
					.Where( m => m.HasValue )
					.Select( m => m.Value )
					.ToArray();

				// UserName is cleared on both settings event types. Then their ItemPath is folded
				// into JsonString under the key event or setting.
				foreach( var settingsEventId in settingsEventIds )
				{
					using( var cmd = db.CreateCommand() )
					{
						cmd.CommandText = string.Format
						(
							"update {0} set {1} = {2} where {3} = {4}",
							db.QuoteTable( tblAuditEvent ),
							db.QuoteColumn( "UserName" ),
							cmd.Parameter( DBNull.Value ),
							db.QuoteColumn( "AssignedEventTypeId" ),
							cmd.Parameter( settingsEventId )
						);
						cmd.ExecuteNonQuery();
					}
				}

				if( eventId != null )
					UpdateSettingsEvents(
						db,
						eventId.Value,
						"event" );

				if( settingId != null )
					UpdateSettingsEvents(
						db,
						settingId.Value,
						"setting" );
			}

			// access rows

			{
				// For access row events, the JSON values accessLevel, user and role move into
				// CredObjActionName, UserName and RoleName.
				var eventIds = GetEventIds( map, new[]
				{
					AuditEventBase.AccessRowAddedIdentifier,
					AuditEventBase.AccessRowDeletedIdentifier,
					AuditEventBase.ExpiredAccessRowDeletedIdentifier
				} );

				var changes = new Dictionary<string, string>
				{
					{ "accessLevel", "CredObjActionName" },
					{ "user", "UserName" },
					{ "role", "RoleName" }
				};

				UpdateEvents(
					db,
					eventIds,
					changes );
			}

			// config rules

			{
				var eventIds = GetEventIds( map, new[]
				{
					AuditEventBase.ConfigRuleCreatedIdentifier,
					AuditEventBase.ConfigRuleUpdatedIdentifier,
					AuditEventBase.ConfigRuleDeletedIndentifier,
				} );

				var changes = new Dictionary<string, string>
				{
					{ "user", "UserName" },
					{ "role", "RoleName" },
				};

				UpdateEvents(
					db,
					eventIds,
					changes );
			}

			// private folders

			{
				var eventIds = GetEventIds( map, new[]
				{
					AuditEventBase.PrivateFolderCreatedIdentifer
				} );

				var changes = new Dictionary<string, string>
				{
					{ "for", "UserName" },
				};

				UpdateEvents(
					db,
					eventIds,
					changes );
			}

			// move into new folder

			{
				var eventIds = GetEventIds( map, new[]
				{
					AuditEventBase.CredentialGroupMovedIdentifier,
					AuditEventBase.CredentialMovedIdentifier
				} );

				var changes = new Dictionary<string, string>
				{
					{ "newParent", "ParentCredentialObjectName" }
				};

				// For credential and group moves, the last argument limits the update to rows with
				// Status Success, so only those get newParent copied into
				// ParentCredentialObjectName.
				UpdateEvents(
					db,
					eventIds,
					changes,
					true );
			}

			// requires comment

			{
				var eventIds = GetEventIds( map, new[]
				{
					AuditEventBase.RequireCommentCreatedIdentifier,
					AuditEventBase.RequireCommentUpdatedIdentifier,
					AuditEventBase.RequireCommentDeletedIdentifier
				} );

				var changes = new Dictionary<string, string>
				{
					{ "entryOrFolder", "CredentialObjectName" },
				};

				UpdateEvents(
					db,
					eventIds,
					changes );
			}

			// role->sub role

			{
				var eventIds = GetEventIds( map, new[]
				{
					AuditEventBase.RoleAddSubRoleIdentifier,
					AuditEventBase.RoleRemoveSubRoleIdentifier,
				} );

				var changes = new Dictionary<string, string>
				{
					{ "subRole", "SubRoleName" }
				};

				UpdateEvents(
					db,
					eventIds,
					changes );
			}

			// user -> role

			{
				var eventIds = GetEventIds( map, new[]
				{
					AuditEventBase.UserAddRoleIdentifier,
					AuditEventBase.UserRemoveRoleIdentifier,
				} );

				var changes = new Dictionary<string, string>
				{
					{ "role", "RoleName" }
				};

				UpdateEvents(
					db,
					eventIds,
					changes );
			}

			// Runs last, after every JSON extraction step.
			UpdateRequireCommentEvents( db );
		}

		/// <summary>
		/// Update challenge policies permission
		/// </summary>
		[Update( UpdateGroup.Upgrade, 125 )]
		public void PopulateChallengePoliciesPermission( Database db )
		{
			// PopulateAdministratorPermissionsFor does the granting. This step and the similar
			// ones below differ only in the permission object they pass.
			PopulateAdministratorPermissionsFor( db, new ChallengePoliciesPermission() );
		}

		/// <summary>
		/// The new trigger setup doesn't allow nulls for trigger id, but we weren't
		/// filling in all the fields when a credential was configured.
		/// </summary>
		/// <param name="db"></param>
		[Update(UpdateGroup.PreUpgrade, 128)]
		public void FixNullAutoChangeTriggers(Database db)
		{
			// Returns without change when the CredentialHost table does not exist. Otherwise one
			// statement sets TriggerId to Guid.Empty on every row where it is null.
			var ms = new MetaTableName( null, "CredentialHost" );

			if ( !db.TableExists( ms ) )
				return;

			using( var cmd = db.CreateCommand() )
			{
				cmd.CommandText = string.Format( "UPDATE {0} SET {1} = {2} WHERE {3} IS NULL",
					db.QuoteTable( ms ),
					db.QuoteColumn( "TriggerId" ),
					cmd.Parameter( Guid.Empty ),
					db.QuoteColumn( "TriggerId" ) );
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Upgrade the templating tables to match version 3
		/// </summary>
		[Update( UpdateGroup.PreUpgrade, 129 )]
		public void TemplatingVersion3Update( Database db )
		{
			// MigratorV3 does all the work. This step only builds it over db and calls Update.
			var migrator = new MigratorV3( db );
			migrator.Update();
		}

		/// <summary>
		/// Update backup restore permission
		/// </summary>
		[Update( UpdateGroup.Upgrade, 129 )]
		public void PopulateAdministratorPermissionsForBackupRestore( Database db )
		{
			PopulateAdministratorPermissionsFor( db, new DatabaseBackupRestorePermission() );
		}

		/// <summary>
		/// Update for the all access report permission
		/// </summary>
		[Update( UpdateGroup.Upgrade, 130 )]
		public void PopulateAdministratorPermissionForAllAccessReport( Database db )
		{
			PopulateAdministratorPermissionsFor( db, new AllAccessReportPermission() );
		}

		/// <summary>
		/// Update for the report scheduling features
		/// </summary>
		[Update( UpdateGroup.Upgrade, 131 )]
		public void PopulateAdministratorPermissionsForReportScheduling( Database db )
		{
			PopulateAdministratorPermissionsFor( db, new ReportSchedulePermission() );
		}

		/// <summary>
		/// Update for the enrollment report features
		/// </summary>
		[Update( UpdateGroup.Upgrade, 132 )]
		public void PopulateEnrollmentReportPermission( Database db )
		{
			PopulateAdministratorPermissionsFor( db, new EnrollmentReportPermission() );
		}

		/// <summary>
		/// Copy the images stored in Q&amp;A to a separate question media table
		/// </summary>
		[Update( UpdateGroup.PreUpgrade, 133 )]
		public void CopyAnswerMedia( Database db )
		{
			// Each guard returns early, so this step does nothing unless both Question and
			// ExpectedAnswer exist and AnswerMedia does not. Once this step has created
			// AnswerMedia, a rerun stops at the third guard.
			var quetionTableName = new MetaTableName( null, "Question" );
			var expectedAnswerName = new MetaTableName( null, "ExpectedAnswer" );
			var answerMediaTableName = new MetaTableName( null, "AnswerMedia" );

			// no question table, nothing to copy
			if ( !db.TableExists( quetionTableName ) )
				return;

			// until upgrade level 91, expected answers didn't exist
			if( !db.TableExists( expectedAnswerName ) )
				return;

			// if there's already the new media table, we don't need to update anything
			if ( db.TableExists( answerMediaTableName ) )
				return;

			// set up the new fields in memory and in the db
			var question = new MetaTable( db, quetionTableName );
			
			// New columns are added only if absent. AnswerMediaId is added together with
			// AnswerText, so a table that already has AnswerText gets no AnswerMediaId from this
			// step.
			if( question.Columns.Contains( "QuestionText" ) == false )
				db.CreateColumn( quetionTableName, new MetaColumn( "QuestionText", MetaColumnType.StringText, true, null ) );

			var answer = new MetaTable( db, expectedAnswerName );

			if ( answer.Columns.Contains( "AnswerText" ) == false )
			{
				db.CreateColumn( expectedAnswerName, new MetaColumn( "AnswerText", MetaColumnType.StringText, true, null ) );
				db.CreateColumn( expectedAnswerName, new MetaColumn( "AnswerMediaId", MetaColumnType.Guid, true, null ) );
			}

			// The AnswerMedia table is defined in memory, with Id as the primary key and
			// RecordVersion defaulting to 1, then created in one call.
			var media = new MetaTable( answerMediaTableName );
			media.Columns.Add( new MetaColumn( "Id", MetaColumnType.Guid, false, null ) );
			media.PrimaryKey = new MetaPrimaryKey( "Id" );
			media.Columns.Add( new MetaColumn( "RecordVersion", MetaColumnType.Int32, false, new MetaDefaultValue( 1 ) ) );
			media.Columns.Add( new MetaColumn( "RecordCreatedAt", MetaColumnType.DateTime, true, null ) );
			media.Columns.Add( new MetaColumn( "RecordModifiedAt", MetaColumnType.DateTime, true, null ) );
			media.Columns.Add( new MetaColumn( "MediaContent", MetaColumnType.Binary, true, null ) );
			media.Columns.Add( new MetaColumn( "QuestionId", MetaColumnType.Guid, true, null ) );
			db.CreateTable( media );

			// first upgrade question at a time,
			// copy the blobs into their own table

			DataTable dataTable;
			using( EnhancedCommand command = db.CreateCommand() )
			{
				command.CommandText = string.Format
				(
					"SELECT {0}, {1}, {2} FROM {3} ",
					db.QuoteColumn( "Id" ),
					db.QuoteColumn( "QuestionData" ),
					db.QuoteColumn( "QuestionType" ),
					db.QuoteTable( quetionTableName )
				);
				dataTable = command.ExecuteDataTable();
			}

			// Every question row gets QuestionText filled. Image questions take the first segment
			// of QuestionData; all other types take the whole QuestionData value.
			foreach( var row in dataTable.Select() )
			{
				var type = ( string )row[ "QuestionType" ];
				var questionId = ( Guid )row[ "Id" ];

				string data;

				// convert the images

				if( type == QuestionTypeEnum.Image.ToString() )
				{
					// Image QuestionData is split on semicolons and each segment is trimmed. The
					// first segment is the text and the rest are base64 blobs. For example,
					// caption; X ; Y gives the text caption, and X and Y are decoded and stored as
					// two AnswerMedia rows for this question.
					var list = ( ( string )row[ "QuestionData" ] ).Split( ';' ).Select( p => p.Trim() ).ToList();
					data = list[ 0 ];
					list = list.Skip( 1 ).ToList();

					// loop through the extra image blobs				
					foreach( var value in list )
					{
						// Empty segments, such as the one after a trailing semicolon, are skipped.
						// A non-empty segment that is not valid base64 makes
						// Convert.FromBase64String throw.
						if( value != string.Empty )
						{
							// decode base64
							var bytes = Convert.FromBase64String( value );
							var newId = Guid.NewGuid();

							// insert into the new media table
							using( EnhancedCommand insertMedia = db.CreateCommand() )
							{
								// Placeholder {9} appears twice, so RecordCreatedAt and
								// RecordModifiedAt get the same local time.
								insertMedia.CommandText = string.Format
								(
									"insert into {0} ({1}, {2}, {3}, {4}, {5}, {6}) VALUES ( {7}, {8}, {9}, {9}, {10}, {11} )",
									db.QuoteTable( answerMediaTableName ),
									db.QuoteColumn( "Id" ),
									db.QuoteColumn( "RecordVersion" ),
									db.QuoteColumn( "RecordCreatedAt" ),
									db.QuoteColumn( "RecordModifiedAt" ),
									db.QuoteColumn( "MediaContent" ),
									db.QuoteColumn( "QuestionId" ),
									insertMedia.Parameter( newId ),
									insertMedia.Parameter( 1 ),
									insertMedia.Parameter( DateTime.Now ),
									insertMedia.Parameter( bytes ),
									insertMedia.Parameter( questionId )
								);
								insertMedia.ExecuteNonQuery();
							}
						}
					}
				}

				// just grab the text value
				else
				{
					data = ( string )row[ "QuestionData" ];
				}

				// copy the text/default value into the question table
				using( EnhancedCommand insertQuestionText = db.CreateCommand() )
				{
					insertQuestionText.CommandText = string.Format
					(
						"UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
						db.QuoteTable( quetionTableName ),
						db.QuoteColumn( "QuestionText" ),
						insertQuestionText.Parameter( data ),
						db.QuoteColumn( "Id" ),
						insertQuestionText.Parameter( questionId )
					);
					insertQuestionText.ExecuteNonQuery();
				}
			}

			// convert image answers

			using( var command = db.CreateCommand() )
			{
				// Selects the expected answers of image questions by joining ExpectedAnswer to
				// Question on QuestionId.
				command.CommandText = string.Format
				(
					"SELECT A.{0}, A.{1}, A.{2} FROM {3} A, {4} B WHERE A.{2} = B.{0} AND B.{5} = {6} ",
					db.QuoteColumn( "Id" ),
					db.QuoteColumn( "AnswerData" ),
					db.QuoteColumn( "QuestionId" ),
					db.QuoteTable( expectedAnswerName ),
					db.QuoteTable( quetionTableName ),
					db.QuoteColumn( "QuestionType" ),
					command.Parameter( QuestionTypeEnum.Image.ToString() )
				);
				dataTable = command.ExecuteDataTable();
			}

			foreach( var row in dataTable.Select() )
			{
				var data = ( string )row[ "AnswerData" ];
				var expectedAnswerId = ( Guid )row[ "Id" ];
				var questionId = ( Guid )row[ "QuestionId" ];
				// The answer's base64 data is decoded and compared byte for byte against
				// MediaContent of this question's media rows. The matching media Id becomes the
				// answer's AnswerMediaId, or null when no row matches.
				var bytes = Convert.FromBase64String( data );
				using( EnhancedCommand update = db.CreateCommand() )
				{
					update.CommandText = string.Format( "UPDATE {0} SET {1} = (SELECT {2} FROM {3} WHERE {4} = {5} AND {6} = {7}) WHERE {8} = {9}",
						db.QuoteTable( expectedAnswerName ),
						db.QuoteColumn( "AnswerMediaId" ),
						db.QuoteColumn( "Id" ),
						db.QuoteTable( answerMediaTableName ),
						db.QuoteColumn( "QuestionId" ),
						update.Parameter( questionId ),
						db.QuoteColumn( "MediaContent" ),
						update.Parameter( bytes ),
						db.QuoteColumn( "Id" ),
						update.Parameter( expectedAnswerId ) );
					update.ExecuteNonQuery();
				}
			}

			// convert text answers into the new data storage
			using( var updateTextAnswer = db.CreateCommand() ) 
			{
				// Runs after the image pass, so answers linked to a media row keep AnswerText
				// empty. Answers with a null AnswerMediaId get AnswerText copied from AnswerData.
				updateTextAnswer.CommandText = string.Format( "UPDATE {0} SET {1} = {2} WHERE {3} is null", 
					db.QuoteTable( expectedAnswerName ), 
					db.QuoteColumn( "AnswerText" ), 
					db.QuoteColumn( "AnswerData" ),
					db.QuoteColumn( "AnswerMediaId" ) );
				updateTextAnswer.ExecuteNonQuery();
			}

		}

		/// <summary>
		/// Migrate data from DataPassword to UserDatas mapped to ExpandoUser properties
		/// </summary>
		[Update( UpdateGroup.PreUpgrade, 138 )]
		public void MigrateToIdentity5( Database db )
		{
			// Returns without work when _migratedUsersToIdentityThisTime is set. Otherwise
			// IdentityFromV4Migrator migrates everything.
			if ( _migratedUsersToIdentityThisTime )
				return;

			var migrator = new IdentityFromV4Migrator( db );
			migrator.MigrateEverything();
		}

		/// <summary>
		/// Update for the attachment report permission
		/// </summary>
		[Update( UpdateGroup.Upgrade, 141 )]
		public void PopulateAttachmentReportPermission( Database db )
		{
			PopulateAdministratorPermissionsFor( db, new AttachmentReportPermission() );
		}

		/// <summary>
		/// Update for the new view recorded sessions permission
		/// </summary>
		/// <param name="db"></param>
		[Update( UpdateGroup.Upgrade, 142 )]
		public void PopulateViewRecordedSessionsPermissionColumns( Database db )
		{
			// Sets both ViewRecordedSessions and GrantViewRecordedSessions, which share one true
			// parameter. Only the two CredObjAction rows whose Id is DefaultPermSetAdminFull or
			// DefaultPermSetAdminFullBlock are updated.
			var tableName = new MetaTableName( null, "CredObjAction" );   // local for efficiency
			var idPermSetAdminFull = DatabaseInitializer.DefaultPermSetAdminFull;
			var idPermSetAdminFullBlock = DatabaseInitializer.DefaultPermSetAdminFullBlock;

			using ( EnhancedCommand command = db.CreateCommand() )
			{
				command.CommandText = string.Format( "update {0} set {2} = {1}, {3} = {1} where {4} = {5} or {4} = {6}",
					db.QuoteTable( tableName ),
					command.Parameter( true ),
					db.QuoteColumn( "ViewRecordedSessions" ),
					db.QuoteColumn( "GrantViewRecordedSessions" ),
					db.QuoteColumn( "Id" ),
					command.Parameter( idPermSetAdminFull ),
					command.Parameter( idPermSetAdminFullBlock ) );
				command.ExecuteNonQuery();
			}
		}
	}
}
