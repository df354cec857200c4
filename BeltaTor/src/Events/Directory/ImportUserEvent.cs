/*
 * Event for a user import into a directory. The import result is stored exactly as given with no
 * null check, so ImportResult may be null for handlers.
 */
namespace BeltaTor.Events.Directory
{
    using System.Security.Principal;

    using BeltaTor.DirectoryServices;
    using BeltaTor.Model;

    public class ImportUserEvent : DirectoryEventBase
    {
        public DirectoryImportUserResult ImportResult { get; private set; }

        public ImportUserEvent(IPrincipal activePrincipal, IUserDirectory targetDirectory, DirectoryImportUserResult importResult)
            : base(activePrincipal, targetDirectory)
        {
            ImportResult = importResult;
        }
    }
}
