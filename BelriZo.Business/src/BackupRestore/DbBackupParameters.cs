using System;
using BelriZo.Business.Data;

namespace BelriZo.Business.BackupRestore
{
    /// <summary>
    /// The parameters of the backup processor, stored with its processor instance: how many backup files to
    /// keep, the key that encrypts them, the folder they go to (relative to the data folder until the
    /// configuration is saved) and the prefix of their file names.
    /// </summary>
    public class DbBackupParameters
    {
        public int NumberOfBackups { get; set; }
        public string Key { get; set; }
        public string Folder { get; set; }
        public string Prefix { get; set; }

        public DbBackupParameters()
        {
            NumberOfBackups = 5;
            Folder = DbBackupProcessor.DefaultBackupFolder;
            Prefix = "Backup";
        }

        /// <summary>
        /// The changed values under the names the backup audit event reads (oldNum/newNum, newEncryption,
        /// oldFolder/newFolder, oldPrefix/newPrefix); the key itself is never written, only that it changed.
        /// </summary>
        public static AuditData AuditChanges(DbBackupParameters oldParameters, DbBackupParameters newParameters)
        {
            var data = new AuditData();
            if (oldParameters.NumberOfBackups != newParameters.NumberOfBackups)
            {
                data["oldNum"] = oldParameters.NumberOfBackups.ToString();
                data["newNum"] = newParameters.NumberOfBackups.ToString();
            }
            if (oldParameters.Key != newParameters.Key)
            {
                data["newEncryption"] = "true";
            }
            if (oldParameters.Folder != newParameters.Folder)
            {
                data["oldFolder"] = oldParameters.Folder;
                data["newFolder"] = newParameters.Folder;
            }
            if (oldParameters.Prefix != newParameters.Prefix)
            {
                data["oldPrefix"] = oldParameters.Prefix;
                data["newPrefix"] = newParameters.Prefix;
            }
            return data;
        }
    }
}
