using System.Collections.Generic;
using System.IO;

namespace BelriZo.Business.BackupRestore
{
    /// <summary>
    /// Backup settings, manual backup, browsing and restore from a stream or a local path.
    /// </summary>
    public interface IDbBackupRestoreBusinessLayer
    {
        /// <summary>
        /// Reads the backup config.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        DbBackupConfig ReadBackupConfig(BelriZoDataContext dataContext);

        /// <summary>
        /// Updates the backup config.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="config"></param>
        void UpdateBackupConfig(BelriZoDataContext dataContext, DbBackupConfig config);

        /// <summary>
        /// Runs the manual backup. This will create a backup no matter what state things are in.
        /// We'll try to create a folder for it if it doesn't exist.
        /// </summary>
        /// <param name="dataContext"></param>
        void RunManualBackup(BelriZoDataContext dataContext);

        /// <summary>
        /// Lists all file in the specified local path. If there are any errors, the very first
        /// value is reserved for an error message. This should be handled by the client of this method.
        /// </summary>
        /// <param name="path">The path.</param>
        IEnumerable<DbRestoreSystemItem> ReadLocalBackups(BelriZoDataContext dataContext, string path);

        /// <summary>
        /// Restores the system from backup, using the provided file
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="fileStream"></param>
        /// <param name="key"> </param>
        void RestoreFromFile(BelriZoDataContext dataContext, Stream fileStream, string key);

        /// <summary>
        /// Restores the system from backup, using the provided local path
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="path"></param>
        /// <param name="key"> </param>
        void RestoreFromBackup(BelriZoDataContext dataContext, string path, string key);

        /// <summary>
        /// Gets the general backup folder. This will either be configured
        /// or be specified via a Property file.
        /// </summary>
        /// <param name="dataContext"></param>
        /// <returns></returns>
        string GetBackupFolder(BelriZoDataContext dataContext);
    }
}
