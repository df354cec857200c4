namespace BeltaTor.Enterprise.Model
{
    using System.Collections.Generic;

    using BeltaTor.DirectoryServices;

    /// <summary>
    /// State SyncRoles shares between its steps: bound connections and warnings, both keyed by
    /// directory name.
    /// </summary>
    public class SyncAdditionalData
    {
        public Dictionary<string, IDirectoryConnection> Connections { get; } = new Dictionary<string, IDirectoryConnection>();

        public Dictionary<string, string> WarningMessages { get; } = new Dictionary<string, string>();
    }
}
