/*
 * Runs caller-supplied work inside a data scope, which is transactional by default and flushed and
 * completed only if the work returns normally. A static ManualResetEvent lets any thread hold back
 * new work until it is unpaused. With SingleThreadMode on, a process-wide static mutex serialises
 * calls. Work passed to QueueBusinessWork is then held in a static queue and drained after the
 * current call, still under the mutex. Otherwise queued work runs at once. Queued work's
 * exceptions are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MelveTec;
using Pleasant.Logging;

namespace BelriZo.Business
{
    public class
        BusinessWrapper
    {
        /// <summary>
        /// A Mutex is owned by the thread that waits on it, and it is released in the same call's
        /// finally on that thread. It is re-entrant, so nested calls on one thread do not block.
        /// Each nested call's finally drains the queue too.
        /// </summary>
        private static readonly Mutex DatabaseMutex = new Mutex();

        /// <summary>
        /// Item2 holds the useTransaction flag for the queued action.
        /// </summary>
        private static readonly Queue<Tuple<Action, bool>> QueuedActions = new Queue<Tuple<Action, bool>>();
        /// <summary>
        /// Created signalled, so work runs until PauseBusinessWrapper resets it.
        /// </summary>
        private static readonly ManualResetEvent pauseBusinessWrapperEvent = new ManualResetEvent(true);
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Read before the work and again in the finally, so it must not change during a call, or
        /// the waits and releases will not pair up.
        /// </summary>
        public static bool SingleThreadMode = false;

        public void DoBusinessWork(Action businessAction, bool useTransaction = true, bool requireMultipleDataContexts = false, bool writeAccess = false)
        {
            DoBusinessWork<bool>(() =>
            {
                businessAction();
                // The dummy result lets the action share the generic path.
                return true;
            },
                                 useTransaction);
        }

        /// <summary>
        /// The form the callers use to say that the work opens data contexts of its own
        /// (requireMultipleDataContexts) or writes (writeAccess); either way it runs in one
        /// transaction, which its own scopes join.
        /// </summary>
        public T DoBusinessWork<T>(Func<T> businessFunc, bool useTransaction = true, bool requireMultipleDataContexts = false, bool writeAccess = false)
        {
            // Guards against multiple threads accessing.
            if (SingleThreadMode)
                DatabaseMutex.WaitOne();
            try
            {
                return DoBusinesWorkInternal(businessFunc, useTransaction);
            }
            finally
            {
                // Runs even when the work throws, and runs after the main scope has been disposed,
                // so queued actions get their own scopes.
                RunQueuedActions();
                if (SingleThreadMode)
                    DatabaseMutex.ReleaseMutex();
            }
        }

        private T DoBusinesWorkInternal<T>(Func<T> businessFunc, bool useTransaction)
        {
            // Blocks while paused; in SingleThreadMode this wait happens while the mutex is
            // already held.
            pauseBusinessWrapperEvent.WaitOne();
            if (useTransaction)
            {
                using (var scope = new TransactionDataScope())
                {
                    var returnValue = businessFunc();
                    // Skipped if businessFunc throws, leaving the scope disposed without
                    // completion.
                    scope.FlushAndComplete();
                    return returnValue;
                }
            }
            using (new DataScope())
            {
                return businessFunc();
            }
        }

        public void QueueBusinessWork(Action queuedAction, bool useTransaction = true)
        {
            if (SingleThreadMode)
                QueuedActions.Enqueue(new Tuple<Action, bool>(queuedAction, useTransaction));
            else
                DoQueuedWorkInternal(queuedAction, useTransaction);
        }

        private void DoQueuedWorkInternal(Action queuedAction, bool useTransaction)
        {
            try
            {
                pauseBusinessWrapperEvent.WaitOne();
                if (useTransaction)
                {
                    // Unlike the direct path, this scope is given a fresh RepoSource.New().
                    using (var scope = new TransactionDataScope(RepoSource.New()))
                    {
                        queuedAction();
                        scope.FlushAndComplete();
                    }
                    return;
                }
                using (new DataScope())
                {
                    queuedAction();
                }
            }
            catch (Exception ex)
            {
                // Swallowing here keeps one failing action from stopping the rest of the drain.
                Log.Error("Error executing queued action.", ex);
            }
        }

        private void RunQueuedActions()
        {
            // The count is rechecked each pass, so actions queued by a drained action also run.
            while (QueuedActions.Count > 0)
            {
                var tuple = QueuedActions.Dequeue();
                DoQueuedWorkInternal(tuple.Item1, tuple.Item2);
            }
        }

        /// <summary>
        /// Affects every instance; calls already past their WaitOne carry on.
        /// </summary>
        public static void PauseBusinessWrapper()
        {
            pauseBusinessWrapperEvent.Reset();
        }

        public static void UnPauseBusinessWrapper()
        {
            pauseBusinessWrapperEvent.Set();
        }
    }
}
