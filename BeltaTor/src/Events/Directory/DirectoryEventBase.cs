/*
 * Stores the directory an event concerns and hands it out converted to whatever entity type a
 * handler asks for. The principal check is left to the base class.
 */
using System.Security.Principal;
using BeltaTor.Model;

namespace BeltaTor.Events.Directory
{
    /// <summary>
    /// Base class for events triggered by the user directory subsystem
    /// </summary>
    public abstract class DirectoryEventBase : IdentityPrincipalEventBase
    {
        private readonly IUserDirectory _targetDirectory;

        protected DirectoryEventBase(IPrincipal activePrincipal, IUserDirectory targetDirectory) : base(activePrincipal)
        {
            _targetDirectory = targetDirectory;
        }

        public T TargetDirectory<T>() where T : class, IUserDirectory
        {
            // Conversion runs on each call, so handlers can ask for different entity types from
            // the same event.
            return EntityConverter.Convert<T>(_targetDirectory);
        }
    }
}
