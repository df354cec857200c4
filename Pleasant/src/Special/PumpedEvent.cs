using System;
using System.Collections.Generic;

namespace Pleasant.Special
{
    /// <summary>
    /// Runs work that may pump messages (a WPF application sets Handler to queue it on its
    /// dispatcher). Work started inside a DangerZone, where re-entering could break the running
    /// code, waits until the outermost zone of the thread ends.
    /// </summary>
    public static class PumpedEvent
    {
        [ThreadStatic]
        private static int _dangerZoneDepth;

        [ThreadStatic]
        private static Queue<Action> _deferred;

        public static Action<Action> Handler { get; set; }

        public static void Execute(Action action)
        {
            if (_dangerZoneDepth > 0)
            {
                (_deferred ?? (_deferred = new Queue<Action>())).Enqueue(action);
                return;
            }
            var handler = Handler;
            if (handler != null)
            {
                handler(action);
            }
            else
            {
                action();
            }
        }

        public sealed class DangerZone : IDisposable
        {
            private bool _disposed;

            public DangerZone()
            {
                _dangerZoneDepth++;
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                if (--_dangerZoneDepth == 0)
                {
                    while (_deferred != null && _deferred.Count > 0)
                    {
                        Execute(_deferred.Dequeue());
                    }
                }
            }
        }
    }
}
