/*
 * Disposable handle for one task run that exposes its name, enabled flag and actions, and accepts
 * progress logs.
 */
using System;
using System.Collections.Generic;

namespace Pleasant.Processing.Model
{
    public interface IAutomatedTaskExecutionContext : IDisposable
    {
        string Name { get; }

        bool Enabled { get; }

        IEnumerable<IAutomatedTaskExecutionAction> Actions { get; }

        void UpdateLog(IExecutionLog log);
    }
}
