/*
 * Read-only contracts for an execution log: start and optional completion dates, running time, an
 * error flag, and entries that each carry processor type, name, parameter data, end date and error
 * detail.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Processing
{
  public interface IExecutionLog
  {
    DateTimeOffset StartDate { get; }
    DateTimeOffset? CompleteDate { get; }
    bool HasError { get; }
    TimeSpan? RunningTime { get; }
    IEnumerable<IExecutionLogEntry> Entries { get; }
  }

  public interface IExecutionLogEntry
  {
    string ProcessorType { get; }
    string Name { get; }
    string ParameterData { get; }
    DateTimeOffset? EndDate { get; }
    bool HasError { get; }
    string ErrorDetail { get; }
  }
}
