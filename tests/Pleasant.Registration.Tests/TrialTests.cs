using System;
using System.Threading;
using Xunit;

namespace Pleasant.Registration.Tests
{
    public class TrialTests : IDisposable
    {
        private readonly IsolatedStorageArea _Area = new IsolatedStorageArea();

        public void Dispose() => _Area.Dispose();

        [Fact]
        public void A_timed_trial_expires_after_its_period_and_stays_expired_on_the_next_start()
        {
            // A one-second period, so the expiry event fires well inside the wait below.
            var trial = new TrialTimed(_Area.Name, "TimeFile.txt", TimeSpan.FromSeconds(1));
            var expired = new ManualResetEventSlim();
            trial.TrialExpired += (sender, e) => expired.Set();
            Assert.False(trial.IsTrialExpired);

            // Wait returns false after 20 seconds, failing the test instead of hanging.
            Assert.True(expired.Wait(TimeSpan.FromSeconds(20)));
            Assert.True(trial.IsTrialExpired);
            // The stored flag holds even when a later start asks for a longer period.
            Assert.True(new TrialTimed(_Area.Name, "TimeFile.txt", TimeSpan.FromDays(30)).IsTrialExpired);
        }

        [Fact]
        public void A_usage_trial_expires_at_its_count_and_the_count_is_kept()
        {
            // Limit 2: the first use leaves the trial open and the second reaches the limit.
            var trial = new TrialUsageLimit(_Area.Name, "Usages.txt", 2);
            trial.IncrementUsageCount();
            Assert.False(trial.IsTrialExpired);
            trial.IncrementUsageCount();
            Assert.True(trial.IsTrialExpired);

            // A new instance on the same file reads the kept count.
            Assert.True(new TrialUsageLimit(_Area.Name, "Usages.txt", 2).IsTrialExpired);
        }
    }
}
