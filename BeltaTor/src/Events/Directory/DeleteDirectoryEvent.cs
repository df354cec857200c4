/*
 * Event carrying the acting principal and the directory being deleted; all of its state is held by
 * DirectoryEventBase.
 */
namespace BeltaTor.Events.Directory
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public class DeleteDirectoryEvent : DirectoryEventBase
    {
        public DeleteDirectoryEvent(IPrincipal activePrincipal, IUserDirectory targetDirectory)
            : base(activePrincipal, targetDirectory)
        {
        }
    }
}
