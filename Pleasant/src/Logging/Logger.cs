/*
 * Declares a delegate for formatting a message from a format string and arguments.
 */
using System.Runtime.CompilerServices;

namespace Pleasant.Logging
{
    public delegate string FormatMessageHandler(string format, params object[] args);
}
