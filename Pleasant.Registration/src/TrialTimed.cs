/*
 * Runs a trial period that survives restarts by storing its start time and an expired flag in a
 * two-line isolated-storage file. The constructor reads or creates that file to set ExpiryDate,
 * then Start either raises TrialExpired at once or arms a one-shot timer. When the timer fires it
 * re-arms for long periods, or once the time is up OnTrialExpired writes the expired flag back to
 * the file and raises the event.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Policy;
using System.Timers;

namespace Pleasant.Registration
{
    public class TrialTimed : Trial
    {
        readonly object _AssemblyIdentity;
        readonly TimeSpan _TrialPeriod;
        readonly string _FileName;
        readonly Timer _Timer;
        /// <summary>
        /// Holds the file's second line as read at startup. Only GetExpiryDate sets it, so it stays
        /// false in memory after a later in-process expiry, a case IsTrialExpired covers through
        /// the stopped timer.
        /// </summary>
        bool _ExpiredFileFlag;

        public TrialTimed(string urlString, string fileName, TimeSpan trialPeriod)
            :this(new Url(urlString), fileName, trialPeriod)
        {
        }

        public TrialTimed(object assemblyIdentity, string fileName, TimeSpan trialPeriod)
        {
            _AssemblyIdentity = assemblyIdentity;
            _FileName = fileName;
            _TrialPeriod = trialPeriod;

            // Must run before Start, which computes the remaining time from ExpiryDate. On first
            // run this creates the file, fixing the trial start at this moment.
            ExpiryDate = GetExpiryDate();

            _Timer = new Timer { AutoReset = false };
            _Timer.Elapsed += Timer_Elapsed;
            // If the trial is already over, TrialExpired is raised inside the constructor before
            // any handler can subscribe, so callers should check IsTrialExpired afterwards.
            Start();
        }

        #region Implementation of Trial

        public override bool IsTrialExpired
        {
            get
            {
                // True when the file says expired, or when the timer is not running, which covers
                // both expiry found in Start (timer never started) and expiry after the timer
                // fired.
                return (_ExpiredFileFlag || (!_Timer.Enabled));
            }
        }

        #endregion

        public DateTimeOffset ExpiryDate { get; set; }

        protected void Start()
        {
            TimeSpan timeRemaining = TimeRemaining;
            if (timeRemaining <= TimeSpan.Zero)
            {
                OnTrialExpired();
                return;
            }

            // With a 60-day trial the timer first fires at the cap, and Timer_Elapsed re-arms it
            // for the rest, giving intervals of about 24.8, 24.8 and 10.4 days.
            _Timer.Interval = Math.Min(timeRemaining.TotalMilliseconds, Int32.MaxValue); //No more than ~24 days
            _Timer.Start();
        }

        protected TimeSpan TimeRemaining
        {
            get
            {
                TimeSpan timeRemaining = ExpiryDate - DateTimeOffset.Now;
                // Clamped at zero so that the checks in Start and in Timer_Elapsed agree.
                return timeRemaining <= TimeSpan.Zero ? TimeSpan.Zero : timeRemaining;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected DateTimeOffset GetExpiryDate()
        {
            using (var file = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null,
                _AssemblyIdentity))
            {
                IsolatedStorageFileStream fs;

                try
                {
                    fs = new IsolatedStorageFileStream(_FileName, FileMode.Open, file);
                }
                catch (FileNotFoundException)
                {
                    file.Close();
                    file.Dispose();
                    // With no file, the trial starts now and is stored with the expired flag set
                    // to false.
                    var expectedStartTime = DateTimeOffset.Now;
                    SetStartTime(expectedStartTime, false);
                    return expectedStartTime + _TrialPeriod;
                }

                var sr = new StreamReader(fs);
                // A first line that does not parse as a date throws out of GetExpiryDate and so
                // out of the constructor.
                var oldStartTime = DateTimeOffset.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                if (!bool.TryParse(sr.ReadLine(), out _ExpiredFileFlag))
                {
                    //Something was wrong with the expired file, this should never happen, but whatever...

                    sr.Close();
                    file.Close();
                    file.Dispose();
                    // Rewrites the file with the same start and a flag computed from the clock,
                    // then reads it again. The rewritten flag line always parses, so the recursion
                    // stops after one more call.
                    SetStartTime(oldStartTime, oldStartTime + _TrialPeriod < DateTimeOffset.Now);
                    return GetExpiryDate();
                }

                sr.Close();
                file.Close();
                file.Dispose();

                // The flag does not change the returned date; an expired flag only forces
                // IsTrialExpired to true.
                return oldStartTime + _TrialPeriod;
            }
        }

        /// <summary>
        /// Overwrites the file with the start time in invariant format and the flag as True or
        /// False, the layout GetExpiryDate reads.
        /// </summary>
        protected void SetStartTime(DateTimeOffset startTime, bool isExpired)
        {
            using (var file = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, 
                _AssemblyIdentity))
            {
                var fs = new IsolatedStorageFileStream(_FileName, FileMode.Create, file);

                var sw = new StreamWriter(fs);
                sw.WriteLine(startTime.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(isExpired);
                sw.Close();
                file.Close();
                file.Dispose();
            }
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Firing early is expected when the interval was capped; the remaining time decides
            // between re-arming and expiring. This runs on a thread-pool thread.
            if (TimeRemaining > TimeSpan.Zero)
            {
                Start();
            }
            else
            {
                OnTrialExpired();
            }
        }

        protected override void OnTrialExpired()
        {
            // Recovers the start time from ExpiryDate so the stored start stays the same while the
            // flag becomes true. If ExpiryDate was set from outside, the stored start shifts with
            // it.
            SetStartTime(ExpiryDate - _TrialPeriod, true);
            base.OnTrialExpired();
        }
    }
}
