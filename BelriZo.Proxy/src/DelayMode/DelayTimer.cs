using System;

namespace BelriZo.Proxy.DelayMode
{
    /// <summary>
    /// Uses an incrementing delay after each call to Increment.
    /// Increases by 4 seconds every 5 calls.
    /// Caps at 10 m and then never becomes longer. 
    /// </summary>
    public class DelayTimer : IDelayTimer
    {
        /// <summary>
        /// 600 seconds is the 10 minute cap.
        /// </summary>
        private const int MaxSeconds = 600;
        private const int PasswordsPerIncrease = 5;
        private const int SecondsAddedPerIncrease = 4;

        /// <summary>
        /// Static, so all instances share one count.
        /// </summary>
        private static int _counter;

        public void Increment()
        {
            _counter++;
        }

        public int GetDelaySeconds()
        {
            // Integer division steps the delay. For example, 12 calls give (12/5)*4 = 8 seconds,
            // and the cap is reached at 750 calls.
            var requestedSeconds = (_counter/PasswordsPerIncrease) * SecondsAddedPerIncrease;
            return Math.Min(requestedSeconds, MaxSeconds);
        }

        public void Reset()
        {
            _counter = 0;
        }
    }
}
