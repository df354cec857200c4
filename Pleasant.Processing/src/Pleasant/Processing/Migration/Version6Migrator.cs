/*
 * Describes a database migration from an older trigger-and-processor schema to a task-based one,
 * and converts old data for it. The static arrays list the old column names, the four original
 * tables and the four new tables with their columns. The helper properties project table and
 * column names from those arrays. The public Execute checks its arguments, opens a resolver scope
 * and passes the resolver to the Execute overload that takes one. The private helpers turn stored
 * JSON execution history into task execution log rows, rebuild XML processor parameters as objects
 * through the resolver so they can be written out as JSON, and normalise type-name strings read
 * from the database.
 */
using Pleasant.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using Pleasant.Extensions;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using MelveTec;
using Pleasant.Processing.Database;

namespace Pleasant.Processing.Migration
{
    public partial class Version6Migrator
    {
        static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Column names from the earlier schema; AllColumns lists them first, ahead of the new
        /// tables' columns.
        /// </summary>
        static readonly string[] OldColumnNames = {
            "TriggerType",
            "ExecutionHistoryData",
            "TriggerId",
            "ProcessorType",
            "SerializedParameterObject"
        };

        /// <summary>
        /// The four tables of the earlier schema, each given with a null schema part.
        /// </summary>
        static readonly MetaTableName[] OriginalTableNames = {
            new MetaTableName(null, "ManualTrigger"),
            new MetaTableName(null, "ScheduledTrigger"),
            new MetaTableName(null, "TriggerInstance"),
            new MetaTableName(null, "ProcessorInstance")
        };

        /// <summary>
        /// Four table definitions, each starting with Id, RecordCreatedAt and RecordModifiedAt;
        /// NewColumnNames finds a table here by its bare name, so each name must appear exactly
        /// once or Single throws.
        /// </summary>
        static readonly MetaTable[] NewTables =
        {
            new MetaTable(new MetaTableName(null, "TaskConfiguration"))
            {
                Columns =
                {
                    new MetaColumn("Id", MetaColumnType.Guid),
                    new MetaColumn("RecordCreatedAt", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("RecordModifiedAt", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("Name", MetaColumnType.String255, nullable: true),
                    new MetaColumn("Enabled", MetaColumnType.Boolean, defaultValue: MetaDefaultValue.False),
                    new MetaColumn(@"TriggerMode", MetaColumnType.String255),
                    new MetaColumn(@"CronExpression", MetaColumnType.String255, nullable: true),
                    new MetaColumn(@"TriggerTypeName", MetaColumnType.String255, nullable: true)
                }
            },

            new MetaTable(new MetaTableName(null, "TaskActionConfiguration"))
            {
                Columns =
                {
                    new MetaColumn("Id", MetaColumnType.Guid),
                    new MetaColumn("RecordCreatedAt", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("RecordModifiedAt", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("TaskId", MetaColumnType.Guid, nullable: false),
                    new MetaColumn("CallOrder", MetaColumnType.Int32),
                    new MetaColumn("ProcessorTypeName", MetaColumnType.String255, nullable: true),
                    new MetaColumn("ProcessorParameterTypeName", MetaColumnType.String255, nullable: true),
                    new MetaColumn("ParametersSerialized", MetaColumnType.StringText, nullable: true)
                }
            },

            new MetaTable(new MetaTableName(null, "TaskExecutionLock"))
            {
                Columns =
                {
                    new MetaColumn("Id", MetaColumnType.Guid),
                    new MetaColumn("RecordCreatedAt", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("RecordModifiedAt", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("TaskId", MetaColumnType.Guid, nullable: false)
                }
            },

            new MetaTable(new MetaTableName(null, "TaskExecutionLog"))
            {
                Columns =
                {
                    new MetaColumn("Id", MetaColumnType.Guid),
                    new MetaColumn("RecordCreatedAt", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("RecordModifiedAt", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("TaskId", MetaColumnType.Guid, nullable: false),
                    new MetaColumn("StartDate", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("CompleteDate", MetaColumnType.DateTime, nullable: true),
                    new MetaColumn("HasError", MetaColumnType.Boolean, defaultValue: MetaDefaultValue.False),
                    new MetaColumn("EntriesSerialized", MetaColumnType.StringText, nullable: true)
                }
            }
        };

        /// <summary>
        /// Recomputed on every access: the five old names, then each new table's columns in
        /// declaration order; Distinct keeps only the first occurrence, so Id, RecordCreatedAt,
        /// RecordModifiedAt and TaskId each appear once, at the position of their first table.
        /// </summary>
        private static IEnumerable<string> AllColumns => OldColumnNames
            .Concat(NewColumnNames("TaskConfiguration", x => x))
            .Concat(NewColumnNames("TaskActionConfiguration", x => x))
            .Concat(NewColumnNames("TaskExecutionLock", x => x))
            .Concat(NewColumnNames("TaskExecutionLog", x => x))
            .Distinct();

        /// <summary>
        /// Lazily projects the table names from NewTables; the schema part is left as declared
        /// (null).
        /// </summary>
        private static IEnumerable<MetaTableName> NewTableNames => NewTables.Select(x => x.Name);

        /// <summary>
        /// Matches on Name.Name only, so the schema part is ignored; the transform is applied to
        /// each column name, and AllColumns passes identity.
        /// </summary>
        private static IEnumerable<string> NewColumnNames(string table, Func<string, string> transform) =>
            NewTables.Single(x => x.Name.Name == table).Columns.Select(x => transform(x.Name));

        /// <summary>
        ///     Executes the version migration for the database
        /// </summary>
        /// <param name="resolverFactory">Resolver for Generic Argument type and parameter type for each processor instance</param>
        /// <param name="db">Database object with an active connection or transaction </param>
        public void Execute(IProcessingResolverFactory resolverFactory, MelveTec.Database db, bool migrateExecutionLogs = true)
        {
            // Both arguments are checked before a resolver scope is opened, so a null argument
            // allocates nothing.
            if(resolverFactory == null)
                throw new ArgumentNullException(nameof(resolverFactory));
            if(db == null)
                throw new ArgumentNullException(nameof(db));

            // The using block disposes the resolver scope even when the migration throws.
            using (IProcessingResolver resolver = resolverFactory.BeginScope())
            {
                Execute(resolver, db, migrateExecutionLogs);
            }
        }

        /// <summary>
        /// Iterator, so nothing is parsed until the result is enumerated, and parse errors surface
        /// at that point; expects a JSON object whose "$values" array holds one history item per
        /// log row.
        /// </summary>
        private IEnumerable<ITaskExecutionLog> ConvertExecutionHistoryToLogRows(IProcessingResolver resolver, object rawData)
        {
            // Null and DBNull both produce an empty sequence rather than an error.
            if (rawData == null) yield break;
            if (rawData == DBNull.Value) yield break;

            // The cast fails for a non-string database value, and JObject.Parse throws on text
            // that is not a JSON object.
            var data = JObject.Parse((string)rawData);
            foreach (var item in data["$values"])
            {
                // Only the dates, error flag and entries are filled here; TaskId is not set by
                // this method.
                var log = new TaskExecutionLog()
                {
                    StartDate = item["StartDate"].ToObject<DateTimeOffset>(),
                    HasError = item["HasError"].Value<bool>()
                };

                var entries = new List<DbExecutionLogEntry>();
                foreach (var entry in item["Entries"]["$values"])
                {
                    var type = entry["ProcessorType"].Value<string>();
                    var name = entry["Name"].Value<string>();
                    var paramXml = entry["ParameterData"].Value<string>();
                    var endDate = entry["EndDate"].ToObject<DateTimeOffset?>();
                    var error = entry["ErrorDetail"].Value<string>();
                    // Returns null when the processor type or its parameter type cannot be
                    // resolved; the raw XML is then kept.
                    var paramObj = XmlDeserializeParameters(resolver, type, paramXml);

                    // If the parameter type resolves, the entry stores the object re-serialized as
                    // JSON; otherwise it stores the original XML string unchanged.
                    var paramData = paramObj == null ? paramXml : JsonConvert.SerializeObject(paramObj);
                    entries.Add(new DbExecutionLogEntry(type, name, paramData, endDate, error));
                }

                log.EntriesSerialized = JsonConvert.SerializeObject(entries);
                // Completion takes the last entry's end date only when that entry had no error. An
                // item with no entries has no completion date.
                log.CompleteDate = entries.Count == 0 || entries.Last().HasError ? (DateTimeOffset?)null : entries.Last().EndDate;

                yield return log;
            }
        }

        /// <summary>
        /// Returns null for an empty type name or missing data; otherwise the processor type is
        /// resolved by name and the resolver supplies its ParameterType, which is used as the XML
        /// target type.
        /// </summary>
        private object XmlDeserializeParameters(IProcessingResolver resolver, string processorType, object rawData)
        {
            if(string.IsNullOrEmpty(processorType) || rawData == null || rawData == DBNull.Value)
                return null;

            Type resultType = resolver.GetProcessor(Type.GetType(processorType))?.ParameterType;
            if(resultType == null) return null;

            var xmlData = (string)rawData;
            // A new XmlSerializer is built for each call, for whichever parameter type was
            // resolved.
            var serializer = new XmlSerializer(resultType);
            using (var sr = new StringReader(xmlData))
            {
                // Malformed XML makes Deserialize throw, and nothing here catches it, so the
                // exception reaches the code enumerating the log rows.
                return serializer.Deserialize(sr);
            }
        }

        /// <summary>
        /// Null and DBNull become null; any other value must be a string and is passed to
        /// TypeSanitizer unchanged.
        /// </summary>
        private string SanitizeTypeString(object dbObject)
        {
            if (dbObject == null || dbObject == DBNull.Value)
                return null;
            var str = (string)dbObject;
            return TypeSanitizer.SanitizeTypeString(str);
        }
    }
}
