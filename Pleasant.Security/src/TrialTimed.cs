using System;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Policy;
using System.Timers;

namespace Pleasant.Security
{
    /// <summary>
    /// Represents a timed trial, like 10 days
    /// </summary>
    [Serializable]
    public class TrialTimed : Trial
    {
        /// <summary>
        /// Passed straight to IsolatedStorageFile.GetStore as the domain and assembly evidence, so
        /// the same value must be used on every run to reach the same stored file.
        /// </summary>
        private readonly object _AssemblyIdentity;
        private readonly TimeSpan _TrialPeriod;
        private readonly string _FileName;
        private readonly System.Timers.Timer _Timer;
        private bool _ExpiredFileFlag;

        /// <summary>
        /// Creates a timed trial object.
        /// </summary>
        /// <param name="urlString">Used to identify the isolated storage space for this application.</param>
        /// <param name="fileName">The filename used to store the trial's expiration date.</param>
        /// <param name="trialPeriod">The duration of the trial.</param>
        public TrialTimed(string urlString, string fileName, TimeSpan trialPeriod)
            : this(new Url(urlString), fileName, trialPeriod)
        {
        }

        /// <summary>
        /// Creates a timed trial object.
        /// </summary>
        /// <param name="assemblyIdentity">Identifies the isolated storage space for this application.</param>
        /// <param name="fileName">The filename used to store the trial's expiration date.</param>
        /// <param name="trialPeriod">The duration of the trial.</param>
        public TrialTimed(object assemblyIdentity, string fileName, TimeSpan trialPeriod)
        {
            _AssemblyIdentity = assemblyIdentity; _FileName = fileName; _TrialPeriod = trialPeriod;
            // The expiry is read or created before the timer exists, so first use of the file
            // happens during construction and any storage exception surfaces from the constructor.
            ExpiryDate = GetExpiryDate();
            _Timer = new System.Timers.Timer { AutoReset = false };
            _Timer.Elapsed += Timer_Elapsed;
            // When the stored trial has already run out, Start raises TrialExpired from inside the
            // constructor, before any caller has had a chance to subscribe.
            Start();
        }

        /// <summary>
        /// True if the trial has ended.
        /// </summary>
        public override bool IsTrialExpired { get { return _ExpiredFileFlag || !_Timer.Enabled; } }

        /// <summary>
        /// The expiration date based on when the application was started.
        /// </summary>
        public DateTimeOffset ExpiryDate { get; set; }

        /// <summary>
        /// Start the trial timer.
        /// </summary>
        protected void Start()
        {
            TimeSpan remaining = TimeRemaining;
            // TimeRemaining never goes below zero, so this test is effectively "exactly zero
            // left".
            if (remaining <= new TimeSpan(0))
            {
                OnTrialExpired();
                return;
            }
            // Timer.Interval cannot exceed Int32.MaxValue milliseconds (about 24.8 days), so a
            // longer trial is covered in several rounds; Timer_Elapsed restarts the timer until
            // TimeRemaining reaches zero. For example, a 60 day trial fires about twice before the
            // final shorter interval.
            _Timer.Interval = Math.Min(remaining.TotalMilliseconds, Int32.MaxValue);
            _Timer.Start();
        }

        /// <summary>
        /// Find out how much time remains in the trial.
        /// </summary>
        protected TimeSpan TimeRemaining
        {
            get
            {
                // Uses local wall-clock time, so changing the system clock moves the remaining
                // time with it.
                var diff = ExpiryDate - DateTimeOffset.Now;
                return diff > new TimeSpan(0) ? diff : new TimeSpan(0);
            }
        }

        /// <summary>
        /// Get the expiration date.
        /// </summary>
        protected DateTimeOffset GetExpiryDate()
        {
            // Storage is scoped to the user and the assembly identity given, so each user keeps a
            // separate trial file.
            IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
            IsolatedStorageFileStream storeStream;
            try
            {
                // A missing file marks the first run. Any other IO error propagates to the caller.
                storeStream = new IsolatedStorageFileStream(_FileName, FileMode.Open, storeFile);
            }
            catch (FileNotFoundException)
            {
                storeFile.Close();
                storeFile.Dispose();
                var now = DateTimeOffset.Now;
                SetStartTime(now, false);
                // The first run writes the current time as the start, so the trial begins now and
                // runs for the full period.
                return now + _TrialPeriod;
            }
            StreamReader reader = new StreamReader(storeStream);
            // The first line holds the start time in invariant culture, as SetStartTime writes it.
            // A missing or unparsable line throws here.
            var startTime = DateTimeOffset.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);

            // The second line is the expired flag. When it is absent or unreadable, the file is
            // rewritten with a flag computed from the start time, and the method calls itself once
            // to read the repaired file.
            if (!Boolean.TryParse(reader.ReadLine(), out _ExpiredFileFlag))
            {
                reader.Close(); storeFile.Close(); storeFile.Dispose();
                // Expired when start plus period is already in the past; for example, a start 12
                // days ago with a 10 day period gives true.
                SetStartTime(startTime, (startTime + _TrialPeriod) < DateTimeOffset.Now);
                return GetExpiryDate();
            }

            reader.Close(); storeFile.Close(); storeFile.Dispose();
            // Expiry always comes from the stored start plus the period passed to this instance,
            // so changing trialPeriod shifts the expiry for existing users too.
            return startTime + _TrialPeriod;
        }

        /// <summary>
        /// Set the start time.
        /// </summary>
        protected void SetStartTime(DateTimeOffset startTime, bool isExpired)
        {
            IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
            // FileMode.Create truncates, so each call replaces both lines: the start time first,
            // then the expired flag.
            IsolatedStorageFileStream storeStream = new IsolatedStorageFileStream(_FileName, FileMode.Create, storeFile);
            StreamWriter writer = new StreamWriter(storeStream);
            writer.WriteLine(startTime.ToString(CultureInfo.InvariantCulture));
            writer.WriteLine(isExpired);

            writer.Close();
            storeFile.Close();
            storeFile.Dispose();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // An interval clamped to Int32.MaxValue can elapse before the real expiry, so the
            // remaining time is checked again rather than assuming the trial is over.
            if (TimeRemaining > new TimeSpan(0))
                Start();
            else
                OnTrialExpired();
        }

        /// <summary>
        /// Records the expired flag with isolated storage and fires the TrialExpired event, if any are subscribed.
        /// </summary>
        protected override void OnTrialExpired()
        {
            // ExpiryDate minus the period gives back the original start time, so the start time is
            // kept and only the flag becomes true.
            SetStartTime(ExpiryDate - _TrialPeriod, true);
            base.OnTrialExpired();
        }
    }
}
