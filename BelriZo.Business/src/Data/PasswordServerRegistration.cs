using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Pleasant.Logging;
using Pleasant.Registration;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// Static holder of licence state for this process; Initialize must run before any of these
	/// members are read.
	/// </summary>
	public class PasswordServerRegistration
	{
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		public static Registration Registration { get; private set; }

		public static bool IsRegistered { get; private set; }

		public static bool IsEnterprise { get; private set; }

		public static bool IsEnterprisePlus { get; private set; }

		public static bool IsMultiTenantDemo { get; private set; }

		public static bool HasEnterpriseFeatures { get; private set; }

		public static bool HasEnterprisePlusFeatures { get; private set; }

		public static bool IsProxyServer { get; private set; }

		public static bool IsNewStore { get; private set; }

		public static int UserLimit { get; private set; }

		/// <summary>
		/// Counts as expired when the licence has lapsed.
		/// </summary>
		public static bool IsExpired
		{
			get
			{
				var registration = Registration;
				string name = null;
				DateTimeOffset? expires = null;
				IList<string> features = null;
				var result = registration.IsRegistered(out name, out expires, out features);
				return result == RegistrationResult.RegistrationExpired;
			}
		} 

		/// <summary>
		/// Only the instance that created the named event may signal it.
		/// </summary>
		private static bool _shouldBroadcastRegistrationChange;
		private static EventWaitHandle _registrationChangeEvent;

		internal class RegistrationChangeMonitorThread
		{
			//Monitor the broadcast event that is created when a change to registration occurs and re-checks it's validity
			public void Execute()
			{
				while (true)
				{
					try
					{
						// Opening fails until some instance has created the named event, so the
						// loop retries every five seconds.
						var registrationChangesListenerEvent = EventWaitHandle.OpenExisting("BelriZoRegistrationChangeEvent");
						while (true)
						{
							registrationChangesListenerEvent.WaitOne();
							// Passing this thread as sender stops the handler from re-broadcasting
							// the change it just received.
							RegistrationStatusChangedHandler(this, null);
						}
					}
					catch (Exception)
					{
						Thread.Sleep(5000);
						continue;
					}
				}
			}

			public static void CreateAndExecute()
			{
				//Creates and executes a thread to listen for a broadcast, and re-check whether we're a valid registration
				var regThreadLogic = new RegistrationChangeMonitorThread();
				// A background thread, so it never keeps the process alive.
				var listenRegistrationChangeThread = new Thread(regThreadLogic.Execute) { IsBackground = true, Name = "RegistrationChange Monitor Thread" };
				listenRegistrationChangeThread.Start();
			}
		}

		public static void Initialize(Registration registration, bool shouldBroadcastRegistrationChange, bool shouldListenForBroadcasts)
		{
			Registration = registration;

			//If we'll be broadcasting registration validity changes, we need to keep an event around to signal a change
			_shouldBroadcastRegistrationChange = shouldBroadcastRegistrationChange;
			if (shouldBroadcastRegistrationChange)
			{
				bool ignored;
				// An auto-reset event wakes one waiting listener per signal.
				_registrationChangeEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "BelriZoRegistrationChangeEvent", out ignored);
			}

			//If we will be receiving broadcasted events, we need to create a thread to listen for them
			if (shouldListenForBroadcasts)
			{
				RegistrationChangeMonitorThread.CreateAndExecute();
			}

			//Call it once to make sure all static variables are initialized
			//First call doesn't need to be thread safe since we aren't listening for registration changes yet
			UpdateRegistrationInfo(false);

			//Continue to check the status of registration, in case it's changed since the last check (or it's never been checked)
			registration.StatusChanged += RegistrationStatusChangedHandler;
		}

		/// <summary>
		/// Runs on local registration changes and on broadcasts received from other instances.
		/// </summary>
		private static void RegistrationStatusChangedHandler(object sender, RegistrationStatusChangedEventArgs e)
		{
			//We should only broadcast changes to registration if we created a broadcast event to signal
			//Also, the listening thread should never broadcast to prevent an internal infinite loop
			if (_shouldBroadcastRegistrationChange && sender.GetType().Name != "RegistrationChangeMonitorThread")
			{
				//If we lost Enterprise Registration since starting up, we could possibly be broken,
				//so we need to check and set our ShouldRebootSelf flag to true before broadcasting the change
				DatabaseInitializer.RestrictNonEnterpriseInstall(PasswordServerRegistration.IsEnterprise, IsRegistered);

				// Installs are checked against non-enterprise limits before other instances are
				// told of the change.
				_registrationChangeEvent.Set();
			}

			//Always update the local registration state when there's a local change (because registration can change and not be broadcast from the local instance)
			UpdateRegistrationInfo();
		}

		private static void UpdateRegistrationInfo(bool makeThreadSafe = true) 
		{
			//If we've been called as a result of a local change to registration, we need to be thread safe
			Registration registration;
			if (makeThreadSafe)
			{
				// Calls from the handler read the key file through a fresh Registration instead of
				// sharing the stored one across threads.
				registration = new Registration(
					"BelriZo",
					"KeyFile.txt",
					"<RSAKeyValue><Modulus>z6gSQyf5UkaBjlgitwMZBpfMP5yznGa3MEVUhrGrjqTb0xsX+ResXAaOr2ameS8e6b3xICzwhfEhjEWokv+zlJ7Mo9i55NKhpi04DQIUJsfQERYg/keenKY/ADl7emk9FIVP2WOqnuDESFejpceYKThGGUgAz32E4SpflziVbCBHr+2TpR1xLxw99XbAQDocjBMfJd3o3xb4rb/dvqt1J+LSQmHZ7cNeqei+DbaLCxai5gZirwp+CI4Ta0ZZ6gu5WimKKhDfjmPSOUBczMIpEcbj3vn4arwqyTD93n5FeVfZZiDAwbC0yyHbEyZkc925DlT2lE3cltPuGaDz2x3NQw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"
				);
			}
			else
			{
				registration = PasswordServerRegistration.Registration;
			}

			string ignore;
			DateTimeOffset? ignoreExpires;
			IList<string> features;
			var isRegistered = RegistrationResult.Registered == registration.IsRegistered(out ignore, out ignoreExpires, out features);

			// Feature checks are substring matches, so any feature name containing the tag turns
			// the flag on.
			var isEnterprise = features.Any(s => s.Contains("Enterprise"));
			var isEnterprisePlus = features.Any(s => s.Contains("EntPlus"));
			var isMultiTenantDemo = features.Any(s => s.Contains("MultiTenantDemo"));
			var isPs2 = features.Any(s => s.Contains("PS2"));

			//Registered installs have an explict user limit with a value > 1. Unregistered installs will return 2 here.
			var userLimit = 2;
			// More than one UserLimit feature makes SingleOrDefault throw.
			var userLimitLicense = features.SingleOrDefault(r => r.StartsWith("UserLimit"));
			if(isRegistered && userLimitLicense != null)
			{
				// "UserLimit: 30" splits on spaces and the last part, 30, becomes the limit; a
				// non-numeric tail throws.
				var userLimitLicenseParts = userLimitLicense.Split(' '); // example "UserLimit: 30"
				userLimit = int.Parse(userLimitLicenseParts.Last());
			}

			//Assign the values to the static accessors only once they're all ready
			//since access to them is not threadsafe.
			IsRegistered = isRegistered;
			IsEnterprisePlus = isEnterprisePlus;
			// Enterprise Plus implies Enterprise.
			IsEnterprise = isEnterprise || isEnterprisePlus;
			IsMultiTenantDemo = isMultiTenantDemo;
			IsProxyServer = features.Any(s => s.Contains("Proxy Server"));
			IsNewStore = isPs2;
			UserLimit = userLimit;

			//Not registered == allow everything
			HasEnterpriseFeatures = IsEnterprise || !isRegistered;
			HasEnterprisePlusFeatures = isEnterprisePlus || !isRegistered;
		}
	}
}
