/*
 * Event carrying a role being synced from a directory; it rejects a null role at construction so
 * Role<T> always has a source, and converts that role to the requested type on demand.
 */
using System;
using System.Security.Principal;
using BeltaTor.Model;

namespace BeltaTor.Events.Directory
{
    public class SyncRoleEvent : DirectoryEventBase
    {
        private readonly IRole _role;

        public SyncRoleEvent(IPrincipal activePrincipal, IUserDirectory targetDirectory, IRole role) : base(activePrincipal, targetDirectory)
        {
            if (role == null)
                throw new ArgumentNullException("role");

            _role = role;
        }

        public T Role<T>() where T : class, IRole
        {
            return EntityConverter.Convert<T>(_role);
        }
    }
}
