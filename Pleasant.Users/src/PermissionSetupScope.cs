using System;
using System.Collections.Generic;

namespace Pleasant.Users
{
    /// <summary>
    /// Use this to wrap calls where the permissions should be set up.
    /// While the scope is open, code can look up which permissions are available
    /// and show the list of available permissions.
    /// </summary>
    public class PermissionSetupScope : IDisposable
    {
        /// <summary>
        /// Static, so only one scope can be open at a time across the whole process, and the state
        /// is not per thread.
        /// </summary>
        public static IEnumerable<IPermission> AvailablePermissions { get; private set; }
        public static Dictionary<string, IPermission> AvailablePermissionsDictionary { get; private set; }

        public PermissionSetupScope(IEnumerable<IPermission> availablePermissions)
        {
            // Opening a second scope before the first is disposed throws instead of replacing the
            // list.
            if (AvailablePermissions != null)
            {
                throw new Exception("Can't nest PermissionSetupScopes.");
            }

            AvailablePermissions = availablePermissions;

            AvailablePermissionsDictionary = new Dictionary<string, IPermission>();
            foreach (var p in availablePermissions)
            {
                // Duplicate identifiers do not throw. The last permission with a given identifier
                // wins.
                AvailablePermissionsDictionary[p.Identifier] = p;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Clearing the list lets a new scope be opened afterwards.
            AvailablePermissions = null;
            AvailablePermissionsDictionary = null;
        }

        #endregion
    }
}
