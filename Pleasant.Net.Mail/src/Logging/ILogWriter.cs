/*
 * Writes at one chosen level, with a check whether that level is enabled.
 */
using System;

namespace Pleasant.Net.Mail.Logging
{
    public interface ILogWriter
    {
        bool IsActive { get; }
        void Log(string entry);
        void Log(string entry, Exception exception);
    }
}
