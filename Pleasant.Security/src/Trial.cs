using System;
using Pleasant.Watchers;

namespace Pleasant.Security
{
    /// <summary>
    /// Trial base class
    /// </summary>
    public abstract class Trial : WatcherBase
    {
        /// <summary>
        /// Trial Expired event
        /// </summary>
        public event EventHandler TrialExpired;

        /// <summary>
        /// When overridden in derived classes, will be true when a trial was started and is now expired.
        /// </summary>
        public abstract bool IsTrialExpired { get; }

        /// <summary>
        /// Fire the TrialExpired event, if any are subscribed.
        /// </summary>
        protected virtual void OnTrialExpired()
        {
            // Copying the delegate to a local first means a handler unsubscribing on another
            // thread between the null check and the call cannot cause a null invocation.
            var handlers = TrialExpired;
            if (handlers != null)
                handlers(this, new EventArgs());
        }
    }
}
