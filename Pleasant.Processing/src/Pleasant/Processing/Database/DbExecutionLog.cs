/*
 * Turns a stored task execution log row into an in-memory log, reading its JSON text into entry
 * objects. The running time is worked out from the latest entry end date.
 */
namespace Pleasant.Processing.Database
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Model;
	using Newtonsoft.Json;

	internal class DbExecutionLog : IExecutionLog
	{
		public DateTimeOffset StartDate { get; private set; }

		public DateTimeOffset? CompleteDate { get; private set; }

		public bool HasError { get; private set; }

		public IEnumerable<IExecutionLogEntry> Entries { get; private set; }

		public TimeSpan? RunningTime
		{
			get
			{
				// Measured from StartDate to the latest entry EndDate, not to CompleteDate. For
				// example, a start at 10:00 with entries ending at 10:02 and 10:05 gives 5
				// minutes. With no finished entries, Max returns null, so the result is null.
				DateTimeOffset? lastCompleteDate = Entries.Where(x => x.EndDate.HasValue).Max(x => x.EndDate);
				return lastCompleteDate.HasValue ? lastCompleteDate.Value - StartDate : (TimeSpan?)null;
			}
		}

		public static IExecutionLog FromModel(ITaskExecutionLog dbLog)
		{
			if (dbLog == null)
			{
				return null;
			}

			return new DbExecutionLog
			{
				StartDate = dbLog.StartDate,
				CompleteDate = dbLog.CompleteDate,
				HasError = dbLog.HasError,
				Entries = !string.IsNullOrWhiteSpace(dbLog.EntriesSerialized)
					? JsonConvert.DeserializeObject<DbExecutionLogEntry[]>(dbLog.EntriesSerialized)
					: Enumerable.Empty<IExecutionLogEntry>(),
			};
		}
	}
}
