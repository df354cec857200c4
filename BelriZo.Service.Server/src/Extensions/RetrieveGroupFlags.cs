using System;

namespace BelriZo.Service.Server.Extensions
{
    /// <summary>
    /// What ToServiceContractModel takes along below a group; with neither, the group alone.
    /// </summary>
    [Flags]
    public enum RetrieveGroupFlags
    {
        None = 0,
        ChildGroups = 1,
        ChildCredentials = 2,
    }
}
