/*
 * Event for a group import into a directory, carrying the acting principal, the target directory
 * and the import result.
 */
namespace BeltaTor.Events.Directory
{
    using System;
    using System.Security.Principal;

    using BeltaTor.DirectoryServices;
    using BeltaTor.Model;

    public class ImportGroupEvent : DirectoryEventBase
    {
        public DirectoryImportGroupResult ImportResult { get; private set; }

        public ImportGroupEvent(IPrincipal activePrincipal, IUserDirectory targetDirectory, DirectoryImportGroupResult importResult)
            : base(activePrincipal, targetDirectory)
        {
            // A null result is rejected here, unlike in ImportUserEvent, which stores whatever it
            // receives.
            if (importResult == null)
            {
                throw new ArgumentNullException("importResult");
            }
            ImportResult = importResult;
        }
    }
}
