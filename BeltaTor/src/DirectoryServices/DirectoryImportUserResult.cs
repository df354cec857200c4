/*
 * Wraps the outcome of importing one directory user, pairing the directory id with either the
 * imported user or the error that stopped it. The factory methods take the id from the user
 * whenever one is available.
 */
using System;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
    public class DirectoryImportUserResult : DirectoryImportResult<IUser>
    {
        public DirectoryImportUserResult(string uniqueDirectoryId, Exception error, IUser result) : base(uniqueDirectoryId, error, result)
        {
        }

        public static DirectoryImportUserResult Success(IUser user)
        {
            // A null error marks this as a success carrying the user.
            return new DirectoryImportUserResult(user.Info.UniqueDirectoryId, null, user);
        }

        public static DirectoryImportUserResult Failure(string uniqueDirectoryId, Exception error)
        {
            return new DirectoryImportUserResult(uniqueDirectoryId, error, null);
        }

        public static DirectoryImportUserResult Failure(IUser user, Exception error)
        {
            // The user is kept alongside the error so a caller can see which account failed.
            return new DirectoryImportUserResult(user.Info.UniqueDirectoryId, error, user);
        }
    }
}
