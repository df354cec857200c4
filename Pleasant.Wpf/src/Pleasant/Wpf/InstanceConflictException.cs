using System;

namespace Pleasant.Wpf
{
    /// <summary>
    /// Thrown when another instance already holds the limiter.
    /// </summary>
    public class InstanceConflictException : Exception
    {
        /// <summary>
        /// Thrown by InstanceLimiter when another holder already owns the named mutex.
        /// </summary>
        public InstanceConflictException(string message)
            : base(message)
        { }
    }
}
