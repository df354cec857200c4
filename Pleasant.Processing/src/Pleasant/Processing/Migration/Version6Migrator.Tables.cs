using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelveTec;
using Newtonsoft.Json;
using Pleasant.Extensions;
using Pleasant.Processing.Model;

namespace Pleasant.Processing.Migration
{
    public partial class Version6Migrator
    {
        /// <summary>
        /// Moves the trigger and processor tables into the task tables: one task per trigger with
        /// the trigger's id (a scheduled trigger keeps its cron expression, a manual one becomes a
        /// triggered task of its trigger type), one action per processor in call order with its
        /// XML parameters stored as JSON, one lock row per task and, if asked, the run history as
        /// execution logs. The old tables are dropped. Nothing happens when they are gone.
        /// </summary>
        private void Execute(IProcessingResolver resolver, MelveTec.Database db, bool migrateExecutionLogs)
        {
            // Index 2 is the trigger table. If it is gone, there is nothing to move.
            if (!db.TableExists(OriginalTableNames[2]))
                return;
            Log.Info("Moving processing triggers to automated tasks.");

            // Only the new tables that do not exist yet are created.
            foreach (MetaTable table in NewTables.Where(x => !db.TableExists(x.Name)))
                db.CreateTable(table);

            // Keyed by trigger Id; a duplicate Id makes ToDictionary throw.
            Dictionary<object, string> triggerTypes = ReadTable(db, OriginalTableNames[0]).Rows.Cast<DataRow>()
                .ToDictionary(x => x["Id"], x => SanitizeTypeString(x["TriggerType"]));
            Dictionary<object, string> cronExpressions = ReadTable(db, OriginalTableNames[1]).Rows.Cast<DataRow>()
                .ToDictionary(x => x["Id"], x => x["CronExpression"] as string);
            // Sorted once by CallOrder. The per-trigger filter below keeps that order, and
            // callOrder renumbers from 0 for each task, so call orders 3, 7, 9 become 0, 1, 2.
            List<DataRow> processors = ReadTable(db, OriginalTableNames[3]).Rows.Cast<DataRow>()
                .OrderBy(x => Convert.ToInt32(x["CallOrder"])).ToList();

            foreach (DataRow trigger in ReadTable(db, OriginalTableNames[2]).Rows)
            {
                object taskId = trigger["Id"];
                // A trigger counts as scheduled when it has a row in the cron table, whatever its
                // other columns hold.
                bool scheduled = cronExpressions.ContainsKey(taskId);
                // Values follow the column order of TaskConfiguration.
                Insert(db, "TaskConfiguration", taskId, trigger["RecordCreatedAt"], trigger["RecordModifiedAt"], trigger["Name"], trigger["Enabled"],
                    (scheduled ? AutomatedTaskTriggerMode.Scheduled : AutomatedTaskTriggerMode.Triggered).ToString(),
                    scheduled ? cronExpressions[taskId] : null, triggerTypes.GetOrDefault(taskId));

                int callOrder = 0;
                // Equals compares boxed values, so TriggerId and the trigger Id must come back as
                // the same CLR type to match.
                foreach (DataRow processor in processors.Where(x => x["TriggerId"].Equals(taskId)))
                {
                    string processorType = SanitizeTypeString(processor["ProcessorType"]);
                    object parameters = XmlDeserializeParameters(resolver, processorType, processor["SerializedParameterObject"]);
                    // When there are no parameters, the type still comes from the registered
                    // processor if it can be resolved.
                    Type parameterType = parameters?.GetType() ?? ParameterType(resolver, processorType);
                    Insert(db, "TaskActionConfiguration", processor["Id"], processor["RecordCreatedAt"], processor["RecordModifiedAt"], taskId, callOrder++,
                        processorType, parameterType?.SimpleAssemblyQualifiedName(), parameters == null ? null : JsonConvert.SerializeObject(parameters));
                }

                Insert(db, "TaskExecutionLock", Guid.NewGuid(), DateTime.UtcNow, null, taskId);

                if (migrateExecutionLogs)
                {
                    // The start date doubles as the row creation time. All dates are stored as
                    // UTC.
                    foreach (Database.ITaskExecutionLog log in ConvertExecutionHistoryToLogRows(resolver, trigger["ExecutionHistoryData"]))
                        Insert(db, "TaskExecutionLog", Guid.NewGuid(), log.StartDate.UtcDateTime, null, taskId, log.StartDate.UtcDateTime,
                            log.CompleteDate?.UtcDateTime, log.HasError, log.EntriesSerialized);
                }
            }

            // Subclass and child tables first, as they refer to the trigger table.
            foreach (MetaTableName table in new[] { 0, 1, 3, 2 }.Select(x => OriginalTableNames[x]).Where(db.TableExists))
                db.DropTable(table);
        }

        private static DataTable ReadTable(MelveTec.Database db, MetaTableName table)
        {
            // A missing table reads as empty, so its lookups stay empty rather than failing.
            if (!db.TableExists(table))
                return new DataTable();
            // Only columns that exist in the table and are listed in AllColumns are read.
            IEnumerable<string> columns = db.GetColumnNames(table).Where(AllColumns.Contains);
            using (EnhancedCommand cmd = db.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT {0} FROM {1}", db.QuoteColumns(columns), db.QuoteTable(table));
                return cmd.ExecuteDataTable();
            }
        }

        /// <summary>
        /// Values must follow the column order from NewColumnNames for the table; a null value is
        /// written as DBNull.
        /// </summary>
        private static void Insert(MelveTec.Database db, string table, params object[] values)
        {
            using (EnhancedCommand cmd = db.CreateCommand())
            {
                cmd.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})",
                    db.QuoteTable(new MetaTableName(null, table)),
                    db.QuoteColumns(NewColumnNames(table, x => x)),
                    values.Select(x => cmd.Parameter(x ?? DBNull.Value)).StringJoin(", "));
                cmd.ExecuteNonQuery();
            }
        }

        private static Type ParameterType(IProcessingResolver resolver, string processorType)
        {
            // Type.GetType returns null for a type it cannot load, and the parameter type is then
            // left null.
            Type type = processorType == null ? null : Type.GetType(processorType);
            return type == null ? null : resolver.GetProcessor(type)?.ParameterType;
        }
    }
}
