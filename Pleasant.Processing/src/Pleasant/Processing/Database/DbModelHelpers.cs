/*
 * Converts stored task and action configurations into runtime task objects and writes execution
 * logs back to storage. The task overload maps each stored action through the action overload,
 * which finds the parameter type by name and deserializes the parameters into it. UpdateLog is the
 * write path for a running task: it reloads the log row by id and replaces its fields and
 * serialized entries in one committed writer session.
 */
namespace Pleasant.Processing.Database
{
	using System;
	using System.Linq;
	using Model;
	using Newtonsoft.Json;
	using Pleasant.Extensions;

	internal static class DbModelHelpers
	{
		public static IAutomatedTask BuildConfig(ITaskConfiguration config)
		{
			var result = new AutomatedTask
			{
				Id = config.Id,
				Name = config.Name,
				Enabled = config.Enabled,
				TriggerMode = config.TriggerMode,
				CronExpression = config.CronExpression,
				Trigger = config.TriggerTypeName,
			};

			result.Actions.AddRange(config.Actions.Select(BuildConfig));

			return result;
		}

		public static AutomatedTaskAction BuildConfig(ITaskActionConfiguration config)
		{
			// A type name that Type.GetType cannot resolve gives null, the same as having no name,
			// so Parameters ends up null.
			Type parameterType = !string.IsNullOrWhiteSpace(config.ProcessorParameterTypeName)
				? Type.GetType(config.ProcessorParameterTypeName)
				: null;

			// When a parameter type is known but the serialized text is blank, a default instance
			// of that type is created instead.
			return new AutomatedTaskAction
			{
				Processor = config.ProcessorTypeName,

				// Deserialize parameters.
				Parameters = parameterType == null
					? null
					: (string.IsNullOrWhiteSpace(config.ParametersSerialized)
						? Activator.CreateInstance(parameterType)
						: JsonConvert.DeserializeObject(config.ParametersSerialized, parameterType)),
			};
		}

		public static void UpdateLog(IProcessingModelSessionFactory sessionFactory, Guid executionId, IExecutionLog log)
		{
			if (log == null)
			{
				throw new ArgumentNullException(nameof(log));
			}

			using (var session = sessionFactory.CreateWriter())
			{
				var dbLog = session.SingleOrDefaultTaskExecutionLog(executionId);
				// A log row that no longer exists is skipped without an error.
				if (dbLog == null)
				{
					return;
				}

				// Save log.
				dbLog.StartDate = log.StartDate;
				dbLog.CompleteDate = log.CompleteDate;
				dbLog.HasError = log.HasError;

				// Entries are copied into DbExecutionLogEntry so the JSON has the shape that
				// DbExecutionLog.FromModel reads back. An empty list is stored as null, which
				// FromModel reads as having no entries.
				var logEntries = log.Entries.Select(DbExecutionLogEntry.Copy).ToList();
				dbLog.EntriesSerialized = logEntries.Any() ? JsonConvert.SerializeObject(logEntries) : null;

				session.FlushAndCommit();
			}
		}
	}
}
