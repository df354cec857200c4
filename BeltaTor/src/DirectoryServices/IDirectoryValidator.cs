/*
 * Checks a directory's settings and returns validation messages, and checks the format of a unique
 * directory id.
 */
using System.Collections.Generic;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
    public interface IDirectoryValidator
    {
        string Identifier { get; }

        /// <summary>
        /// The type parameters tie the check to concrete directory and user classes; both must be
        /// reference types.
        /// </summary>
        IEnumerable<IdentityValidationMessage> Validate<TDirectory, TUser>(TDirectory directory, BeltaTor.Messages.DirectoryManager messages)
            where TDirectory : class, IUserDirectory
            where TUser : class, IUser;

        bool ValidateUniqueDirectoryId(string uniqueDirectoryId);
    }
}
