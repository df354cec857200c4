using System;

namespace BeltaTor.Security
{
    /// <summary>
    /// Settings shared by code generation and validation. Both sides must use the same step,
    /// modifier and length, or the codes will never match.
    /// </summary>
    public sealed class Rfc6238Options
    {
        /// <summary>
        /// Provides a modifier to prevent cross-application authentication. It should be specific to the entity being authenticated and context of usage.
        /// </summary>
        public string Modifier { get; set; }

        /// <summary>
        /// The time-step to use to correlate different client samples and increase latitude of code validation.
        /// </summary>
        public TimeSpan TimeStep { get; set; }

        /// <summary>
        /// The number of digits long the pin should be.
        /// </summary>
        public int PinLength { get; set; }

        /// <summary>
        /// Provides the manner in which codes prior to the current one are considered valid. This is necessary based upon latency with client/server code generation and latitude requirements for the user.
        /// </summary>
        public int ValidationAllowance { get; set; }

        /// <summary>
        /// Provides the manner in which codes in the future to the current one are considered valid. This is necessary based upon latency with client/server code generation and latitude requirements for the user.
        /// </summary>
        public int ValidationForwardAllowance { get; set; }

        /// <summary>
        /// Forward allowance defaults to 0, so codes from future steps are rejected unless it is
        /// set.
        /// </summary>
        public Rfc6238Options()
        {
            TimeStep = TimeSpan.FromSeconds(30);
            ValidationAllowance = 1;
            PinLength = 6;
        }
    }
}
