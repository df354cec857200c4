/*
 * Immutable execution log entry used as the JSON storage shape. Json.NET builds it through the
 * marked constructor when logs are read back, and Copy turns any entry implementation into this
 * type before logs are written.
 */
namespace Pleasant.Processing.Database
{
	using System;
	using Model;
	using Newtonsoft.Json;

	internal class DbExecutionLogEntry : IExecutionLogEntry
	{
		/// <summary>
		/// Json.NET matches these parameter names to the stored JSON property names without regard
		/// to case, so renaming one stops that value from being read from saved logs.
		/// </summary>
		[JsonConstructor]
		internal DbExecutionLogEntry(
			string processorType,
			string name,
			string serializedParameters,
			DateTimeOffset? endDate,
			string errorDetail)
		{
			this.ProcessorType = processorType;
			this.Name = name;
			this.SerializedParameters = serializedParameters;
			this.EndDate = endDate;
			this.ErrorDetail = errorDetail;
		}

		public string ProcessorType { get; }

		public string Name { get; }

		public string SerializedParameters { get; }

		public DateTimeOffset? EndDate { get; }

		public string ErrorDetail { get; }

		/// <summary>
		/// Left out of the JSON because it is derived; any non-blank ErrorDetail counts as an
		/// error.
		/// </summary>
		[JsonIgnore]
		public bool HasError => !string.IsNullOrWhiteSpace(this.ErrorDetail);

		public static DbExecutionLogEntry Copy(IExecutionLogEntry entry)
		{
			return new DbExecutionLogEntry(
				entry.ProcessorType,
				entry.Name,
				entry.SerializedParameters,
				entry.EndDate,
				entry.ErrorDetail);
		}
	}
}
