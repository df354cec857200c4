using System;

namespace Pleasant.Security
{
    /// <summary>
    /// Represents an infinite trial, which will always show false for IsTrialExpired.
    /// </summary>
    /// <example>
    /// Use this in situations where your shareware can be used indefinitely, but periodic
    /// nagging to register is desired.
    /// </example>
    [Serializable]
    public class TrialInfinite : Trial
    {
        /// <summary>
        /// Always returns false;
        /// </summary>
        public override bool IsTrialExpired
        {
            // Expiry is never reported, and TrialExpired is never raised by this class.
            get { return false; }
        }      
    }
}
