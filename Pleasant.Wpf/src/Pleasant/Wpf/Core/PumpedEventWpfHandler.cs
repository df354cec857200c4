/*
 * Queues an action asynchronously on the calling thread's Dispatcher at Send, the highest
 * dispatcher priority, without waiting for it to run.
 */
using System;
using System.Windows.Threading;
using Pleasant.Special;

namespace Pleasant.Wpf.Core
{
    public static class PumpedEventWpfHandler
    {
        public static void Handle(Action action)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(action, DispatcherPriority.Send);
        }
    }
}
