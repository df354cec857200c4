/*
 * Bit flags that select configuration areas; All (31) is the five bits 1, 2, 4, 8 and 16 combined.
 */
using System;

namespace Pleasant.ServiceConfiguration
{
    [Flags]
    public enum Management
    {
        Users = 1 << 0,
        Database = 1 << 1,
        ServicePort = 1 << 2,
        Logging = 1 << 3,
        Certificates = 1 << 4,

        None = 0,
        All = 31
    }
}
