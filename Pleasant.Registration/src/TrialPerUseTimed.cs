/*
 * Expires a trial a fixed time after this object is created, counting only the current run because
 * nothing is stored. The DispatcherTimer ticks once on the creating thread's dispatcher, stops
 * itself and raises TrialExpired, and IsTrialExpired is true once the timer is stopped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;

namespace Pleasant.Registration
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public class TrialPerUseTimed : Trial
    {
        readonly DispatcherTimer _Timer;

        public TrialPerUseTimed(TimeSpan trialPeriod)
        {
            _Timer = new DispatcherTimer { Interval = trialPeriod };
            _Timer.Tick += Timer_Tick;
            _Timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            _Timer.Stop();
            OnTrialExpired();
        }

        #region Implementation of Trial

        public override bool IsTrialExpired
        {
            get
            {
                return !_Timer.IsEnabled;
            }
        }

        #endregion
    }
}
