/*
 * Coordinates trial and registration state for the application and prompts for a key when needed.
 * Initialize creates one shared instance. Its construction may register from the first line of a
 * license.key file, wires the trial-expiry event and an expiry timer, then runs UpdateStatus.
 * UpdateStatus queries the registration and opens DialogRegister when the application is neither
 * registered nor in trial. It stores the outcome in UserInfo, ApplicationExpiry and IsRegistered,
 * and schedules a recheck after the registration expires. The trial event and the timer both
 * marshal to the application's dispatcher before calling UpdateStatus again.
 */
namespace Pleasant.Security.Wpf
{
	using System;
	using System.IO;
	using System.Timers;
    using System.Windows;
	using System.Windows.Threading;
	using System.ComponentModel;
	using System.Collections.Generic;

    using Pleasant.Extensions;
    using Pleasant.Registration;
    
	public partial class RegistrationHandler
		:
		INotifyPropertyChanged
    {
        private Registration _Registration;
        private bool _RunDegradedIfNotRegistered;
        private string _AppMarketingName;
        private string _StoreUrl;
        private Timer _AppExpiryTimer;

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="RegistrationHandler" /> class.
		/// </summary>
		/// <param name="trial">
		/// The trial that handles the trial period.
		/// </param>
		/// <param name="registration">
		/// The registration that handles the registration.
		/// </param>
        protected RegistrationHandler(Trial trial, Registration registration, bool runAfterTrialEnds, string appMarketingName, string storeUrl, string trialOverMessage)
		{
            IList<string> registeredFeatures;
			// The feature list is discarded; only the overload with an out parameter passes it
			// back.
			Construct(trial, registration, runAfterTrialEnds, appMarketingName, storeUrl, trialOverMessage, out registeredFeatures);
		}
        protected RegistrationHandler(Trial trial, Registration registration, bool runAfterTrialEnds, string appMarketingName, string storeUrl, string trialOverMessage, out IList<string> registeredFeatures)
        {
            Construct(trial, registration, runAfterTrialEnds, appMarketingName, storeUrl, trialOverMessage, out registeredFeatures);
        }
        private void Construct(Trial trial, Registration registration, bool runAfterTrialEnds, string appMarketingName, string storeUrl, string trialOverMessage, out IList<string> registeredFeatures)
        {
            Trial = trial;
            _Registration = registration;

            // Auto register
            if (!_Registration.IsRegistered() && File.Exists("license.key"))
            {
                // The key file is read only when no registration is stored yet, and an empty file
                // is ignored. The Register result is not checked, because UpdateStatus below
                // queries the state again.
                var lines = File.ReadAllLines("license.key");
                if (lines.Length > 0)
                {
                    var key = lines[0];
                    _Registration.Register(key);
                }
            }

            _RunDegradedIfNotRegistered = runAfterTrialEnds;
            _AppMarketingName = appMarketingName;
            _StoreUrl = storeUrl;
            // One-shot timer: it fires once per Start, and UpdateStatus restarts it with a fresh
            // interval each time it confirms a registration that has an expiry.
            _AppExpiryTimer = new Timer() { AutoReset = false };
            _AppExpiryTimer.Elapsed += AppExpiryTimer_Elapsed;

            if (Trial != null)
                Trial.TrialExpired += Trial_TrialExpired;

            TrialOverMessage = trialOverMessage;

            // Runs last so that TrialOverMessage and the other fields are set before any dialog
            // text is built from them.
            UpdateStatus(out registeredFeatures);
        }

        public string TrialOverMessage { get; set; }

		public static void Initialize(Trial trial, Registration registration, bool runAfterTrialEnds, string appMarketingName, string storeUrl)
        {
            // The default message starts with two line breaks because UpdateStatus appends it
            // straight after a sentence of its own.
            Initialize(trial, registration, runAfterTrialEnds, appMarketingName, storeUrl, "\n\nYou may continue to run " + appMarketingName + " unregistered with reduced functionality.  You will regain full functionality once you have registered.");
		}
        public static void Initialize(Trial trial, Registration registration, bool runAfterTrialEnds, string appMarketingName, string storeUrl, out IList<string> registeredFeatures)
        {
            Initialize(trial, registration, runAfterTrialEnds, appMarketingName, storeUrl, "\n\nYou may continue to run " + appMarketingName + " unregistered with reduced functionality.  You will regain full functionality once you have registered.", out registeredFeatures);
        }
        public static void Initialize(Trial trial, Registration registration, bool runAfterTrialEnds, string appMarketingName, string storeUrl, string trialOverMessage)
		{
            IList<string> registeredFeatures;
			Initialize(trial, registration, runAfterTrialEnds, appMarketingName, storeUrl, trialOverMessage, out registeredFeatures);
		}

        public static void Initialize(Trial trial, Registration registration, bool runAfterTrialEnds, string appMarketingName, string storeUrl, string trialOverMessage, out IList<string> registeredFeatures)
        {
			// Only the first call builds the instance; later calls ignore every argument and
			// return an empty feature list.
			if (_Instance == null)
			{
                _Instance = new RegistrationHandler(trial, registration, runAfterTrialEnds, appMarketingName, storeUrl, trialOverMessage, out registeredFeatures);
			}
            else
            {
                registeredFeatures = new List<string>();
            }
		}

		/// <summary>
		/// Null until Initialize has run; RegistrationMenu dereferences it in its constructor.
		/// </summary>
		public static RegistrationHandler Instance { get { return _Instance; } }
		#endregion

		#region Properties

		public Trial Trial { get; protected set; }

        #endregion

		#region Methods

        private void AppExpiryTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread. The status update can
            // show a dialog and raise property changes, so it runs on the UI dispatcher, and
            // Invoke blocks the timer thread until it finishes.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(()=>UpdateStatus()));
        }

        protected void UpdateStatus()
        {
            IList<string> ignored;
            UpdateStatus(out ignored);
        }

        protected void UpdateStatus(out IList<string> registeredFeatures)
        {
            string userInfo;
            DateTimeOffset? regExpiry;
            var regResult = _Registration.IsRegistered(out userInfo, out regExpiry, out registeredFeatures);

            // A running trial suppresses the prompt even when no key is stored. Only an
            // unregistered state with no active trial opens the dialog, and the dialog's result
            // then replaces the queried one.
            if (regResult != RegistrationResult.Registered && !IsTrial)
            {
                var sb = "";
                switch (regResult)
                {
                    case RegistrationResult.RegistrationExpired:
                        sb += "I'm sorry, your registration for " + _AppMarketingName + " has expired. ";
                        // In degraded mode the dialog also offers Later, and TrialOverMessage
                        // explains the reduced functionality.
                        if (_RunDegradedIfNotRegistered)
                            sb += TrialOverMessage;
                        sb += "\n\nPlease enter a valid registration key below.";
                        regResult = DialogRegister.Register(_Registration, _RunDegradedIfNotRegistered, out userInfo, out regExpiry, out registeredFeatures, sb, _StoreUrl);                        
                        break;
                    case RegistrationResult.NotRegistered:
                        // Without a Trial the text makes no mention of a trial ending.
                        if (Trial == null)
                        {
                            sb += "Please enter your registration key for " + _AppMarketingName + " below.";
                        }
                        else
                        {
                            sb += "Your free trial has ended. ";
                            if (_RunDegradedIfNotRegistered)
                            {
                                sb += TrialOverMessage;
                                sb += "\n\nPlease enter your registration key below.";
                            }
                            else
                                sb += "To continue using " + _AppMarketingName + ", please enter your registration key below.";
                        }
                        regResult = DialogRegister.Register(_Registration, _RunDegradedIfNotRegistered, out userInfo, out regExpiry, out registeredFeatures, sb, _StoreUrl);
                        break;
                    case RegistrationResult.InvalidKey:
                        sb += "I'm sorry, your computer has an invalid registration key for " + _AppMarketingName;
                        if (_RunDegradedIfNotRegistered)
                            sb += TrialOverMessage;
                        sb += "\n\nPlease enter a valid registration key below.";
                        regResult = DialogRegister.Register(_Registration, _RunDegradedIfNotRegistered, out userInfo, out regExpiry, out registeredFeatures, sb, _StoreUrl);
                        break;
                    default:
                        // RegistrationKeyExpired is not handled here, so that result from IsRegistered throws.
                        throw new Exception("Unhandled registration result: " + regResult);
                }
            }

            UserInfo = userInfo;
            ApplicationExpiry = regExpiry;
            // Assigned after UserInfo and ApplicationExpiry, so listeners notified by a change
            // here read the new values.
            IsRegistered = regResult == RegistrationResult.Registered;

            if (IsRegistered && regExpiry.HasValue)
            {
                _AppExpiryTimer.Stop();
                // Milliseconds until the start of the local day after expiry. For example, an
                // expiry at 15:00 on a given day fires the timer at the midnight that ends that
                // day, so registration holds through the whole expiry day.
                var span = (regExpiry.Value.ToDtzLocal().StartOfDay.AddCalendarDays(1) - Pleasant.Core.Dtz.NowAndHere).TotalMilliseconds;
                // That point has already passed, so recheck at once instead of scheduling.
                if (span <= 0)
                {
                    UpdateStatus();
                    return;
                }
                // Timer intervals above int.MaxValue milliseconds, about 24.8 days, are not
                // accepted. A later expiry leaves the timer stopped until another UpdateStatus
                // call schedules it.
                if (span <= int.MaxValue)
                {
                    _AppExpiryTimer.Interval = span;
                    _AppExpiryTimer.Start();
                }
            }
        }

        public void Register()
        {
            IList<string> ignored;
            Register(out ignored);
        }

        public void Unregister()
        {
            _Registration.Unregister();
            // With no trial active, UpdateStatus can open the key prompt right after
            // unregistering.
            UpdateStatus();
        }

        public void Register(out IList<string> registeredFeatures)
        {
            string userInfo;
            DateTimeOffset? regExpiry;
            // Captures the state before the dialog so the code can tell whether entering a key
            // changed anything.
            var regResult = _Registration.IsRegistered(out userInfo, out regExpiry);
            var newResult = DialogRegister.Register(_Registration, _RunDegradedIfNotRegistered, out userInfo, out regExpiry, out registeredFeatures, "Please enter your registration key for " + _AppMarketingName + " below.", _StoreUrl);
            // Status is refreshed only when the outcome differs, for example NotRegistered before
            // and Registered after. When both are Registered, UserInfo is left as it was and
            // registeredFeatures keeps whatever the dialog reported.
            if (regResult != newResult)
            {
                UserInfo = userInfo;
                UpdateStatus(out registeredFeatures);
            }
        }

        void Trial_TrialExpired(object sender, EventArgs e)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        if (!IsRegistered)
                        {
                            UpdateStatus();
                            // Called explicitly because IsRegistered usually stays false, so its
                            // setter raises nothing, yet IsTrial has just turned false and
                            // bindings need refreshing.
                            OnStatusChanged();
                        }
                    }));
            }
            catch (NullReferenceException)
            {
                // The dispatcher is gone due to ending the application.
            }
        }
        
		public bool FeatureIsRegistered(string feature)
		{
			// Returns false while unregistered without querying anything; otherwise it asks the
			// registration again on each call, so the feature list is never cached here.
			if (!IsRegistered) 
				return false;
			if (_Registration == null) 
				return false;

            string userInfo;
            DateTimeOffset? regExpiry;
			IList<string> features;
			_Registration.IsRegistered(out userInfo, out regExpiry, out features);
			return (features != null) && features.Contains(feature);
		}
		#endregion
    }
}
