using System;
using System.Windows.Threading;

namespace Pleasant.Security
{
    /// <summary>
    /// A trial that expires itself after a specific period of time.
    /// </summary>
    /// <example><code><![CDATA[
    /// var trial = new TrialPerUseTimed(TimeSpan.FromSeconds(1));
    /// ]]></code></example>
    public class TrialPerUseTimed : Trial
    {
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher of the thread that created it, so that
        /// thread needs a running dispatcher or the trial never expires.
        /// </summary>
        private readonly DispatcherTimer _Timer;

        public TrialPerUseTimed(TimeSpan trialPeriod)
        {
            _Timer = new DispatcherTimer {Interval = trialPeriod };
            _Timer.Tick += Timer_Tick;
            _Timer.Start();
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the trial fire only once and makes IsTrialExpired return true
            // before handlers run.
            _Timer.Stop();
            OnTrialExpired();
        }
        public override bool IsTrialExpired
        {
            // Expiry is shown only by the stopped timer; the trial restarts with each new instance
            // and is never saved.
            get { return !_Timer.IsEnabled; }
        }
    }
}
