/*
 * A trial that never expires and never raises TrialExpired.
 */
namespace Pleasant.Registration
{
    public class TrialInfinite : Trial
    {
        #region Overrides of Trial

        public override bool IsTrialExpired
        {
            get { return false; }
        }

        #endregion
    }
}
