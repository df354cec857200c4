/*
 * Declares three operations: creating a backup, restoring one into a data context, and opening a
 * backup file as a Database. Each takes a key.
 */
using MelveTec;
using Pleasant.DependencyInjection;

namespace BelriZo.Business
{
    [Injectable]
    public interface IDbBackupRestoreService
    {
        void CreateBackup(string destFilePath, string key);

        void RestoreDatabaseFromBackup(BelriZoDataContext dataContext, string sourceFilePath, string key);

        Database OpenDatabaseBackup(string filePath, string key);
    }
}
