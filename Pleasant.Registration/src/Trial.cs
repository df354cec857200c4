/*
 * Base for trial policies: subclasses report expiry through IsTrialExpired and call OnTrialExpired
 * to raise TrialExpired.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Pleasant.Watchers;

namespace Pleasant.Registration
{
    public abstract class Trial : WatcherBase
    {
        public abstract bool IsTrialExpired { get; }

        public event EventHandler TrialExpired;

        protected virtual void OnTrialExpired()
        {
            // The handler is copied first to avoid a race with unsubscription between the check
            // and the call.
            var eventHandler = TrialExpired;
            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }
    }
}
