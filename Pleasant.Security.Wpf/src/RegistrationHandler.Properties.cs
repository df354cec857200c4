/*
 * Holds RegistrationHandler's singleton field and its registration-state properties. Only
 * IsRegistered stores a value that triggers notifications; the trial, hash and info values are
 * derived from it on each read.
 */
namespace Pleasant.Security.Wpf
{
	using System;

    public partial class RegistrationHandler
    {
        public const string IsRegisteredProperty = "IsRegistered";
        public const string IsTrialProperty = "IsTrial";
        public const string IsTrialOrRegisteredProperty = "IsTrialOrRegistered";
        public const string UserInfoProperty = "UserInfo";

        private static RegistrationHandler _Instance;

        private bool _IsRegistered;

        #region Properties

        public bool IsRegistered
        {
            get { return _IsRegistered; }
            protected set
            {
                // Notifies only on an actual change, so assigning the same value again raises
                // nothing; callers that need a refresh must call OnStatusChanged themselves.
                if (_IsRegistered != value)
                {
                    _IsRegistered = value;
                    OnStatusChanged();
                }
            }
        }

        public bool IsTrial
        {
            get
            {
                if (Trial == null)
                    return false;

                if (IsRegistered)
                    return false;

                // A trial counts only while unregistered and not expired, so registering ends
                // trial status even if trial time remains.
                return !Trial.IsTrialExpired; 
            }
        }

        public bool IsTrialOrRegistered { get { return IsRegistered || IsTrial; } }

        public string RegistrationInfo
        {
            get { return IsRegistered ? "Registered" : "Unregistered"; }
        }

        public string RegistrationKeyHash
        {
            get { return IsRegistered ? _Registration.RegistrationKeyHash : null; }
        }

        public string UserInfo { get; protected set; }

        public DateTimeOffset? ApplicationExpiry { get; set; }

        #endregion
    }
}
