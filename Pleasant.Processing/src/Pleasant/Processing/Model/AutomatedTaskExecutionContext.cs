/*
 * Carries one task run's name, enabled flag and actions, together with a callback that stores
 * progress logs and a lock that is released when the context is disposed.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Processing.Model
{
    public class AutomatedTaskExecutionContext : IAutomatedTaskExecutionContext
    {
        public AutomatedTaskExecutionContext(IDisposable @lock, string name, bool enabled, IEnumerable<IAutomatedTaskExecutionAction> actions, Action<IExecutionLog> writeLogAction)
        {
            Lock = @lock;
            Name = name;
            Enabled = enabled;
            WriteLogAction = writeLogAction;
            Actions = actions;
        }

        /// <summary>
        /// Optional; Dispose releases it, and a null lock is skipped.
        /// </summary>
        private IDisposable Lock { get; }

        private Action<IExecutionLog> WriteLogAction { get; }

        public string Name { get; }

        public bool Enabled { get; }

        public IEnumerable<IAutomatedTaskExecutionAction> Actions { get; }

        public void UpdateLog(IExecutionLog log)
        {
            // Forwards each log to the callback given to the constructor.
            WriteLogAction(log);
        }

        public void Dispose()
        {
            Lock?.Dispose();
        }
    }
}
