using System;
using System.Collections.Generic;
using Pleasant.Processing.Model;

namespace Pleasant.Processing.Tasks
{
    /// <summary>
    /// The stored automated tasks, each validated against the triggers and processors that can be
    /// resolved (DbProcessingRepository); made by IProcessingRepositoryFactory and disposed by its
    /// caller. The stored trigger instances of the older engine keep Pleasant.Processing.IProcessingRepository.
    /// </summary>
    public interface IProcessingRepository : IDisposable
    {
        IEnumerable<ITriggerDetail> Triggers();

        IEnumerable<IAutomatedTaskSummary> Summaries();

        IEnumerable<IAutomatedTaskDetail> Tasks();

        /// <summary>Null when no task has the id.</summary>
        IAutomatedTaskDetail Get(Guid taskId);

        IEnumerable<Model.IExecutionLog> RecentLogs(Guid taskId);

        IAutomatedTaskDetail Validate(IAutomatedTask config);

        /// <summary>Throws AutomatedTaskValidationException when the task is not valid.</summary>
        void Save(IAutomatedTask task);

        void Delete(Guid taskId);
    }
}
