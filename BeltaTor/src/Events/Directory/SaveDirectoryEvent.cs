/*
 * Event carrying the acting principal and the directory being saved; it adds nothing to
 * DirectoryEventBase.
 */
namespace BeltaTor.Events.Directory
{
    using System.Security.Principal;

    using BeltaTor.Model;

    public class SaveDirectoryEvent : DirectoryEventBase
    {
        public SaveDirectoryEvent(IPrincipal activePrincipal, IUserDirectory targetDirectory)
            : base(activePrincipal, targetDirectory)
        {
        }
    }
}
