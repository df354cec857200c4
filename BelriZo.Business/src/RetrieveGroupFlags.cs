/*
 * Bit flags: combining both gives 3, and Default (0) asks for neither.
 */
using System;

namespace BelriZo.Business
{
    [Flags]
    public enum RetrieveGroupFlags
    {
        Default = 0,
        RetrieveChildren = 1,
        RetrieveCredentials = 2,
    }
}
