/*
 * Holds the automatic database backup settings and builds an audit record of what differs between
 * an old and a new copy of them.
 */
using System.Collections.Generic;
using Pleasant.Extensions;
using BelriZo.Business.Data;

namespace BelriZo.Business.BackupRestore
{
    public class DbBackupConfig
    {
        public bool Enabled { get; set; }
        public string CronExpression { get; set; }
        public DbBackupParameters Parameters { get; set; }

        public DbBackupConfig()
        {
            // New configs start with automatic backups off and default parameters.
            Enabled = false;
            CronExpression = "0 0 23 ? * SAT *";        // default is to backup automatically every Saturday at 11pm.
            Parameters = new DbBackupParameters();
        }

        /// <summary>
        /// Writes only values that differ, so equal configs yield no enabled or schedule entries;
        /// both configs must be non-null.
        /// </summary>
        public static AuditData AuditChanges(DbBackupConfig newConfig, DbBackupConfig oldConfig)
        {
            AuditData data = new AuditData();

            // enabled  (boolean data type, can only be changed to either true or false)
            if (newConfig.Enabled != oldConfig.Enabled)
                data["automaticBackups"] = newConfig.Enabled.ToString();

            // schedule
            if (newConfig.CronExpression != oldConfig.CronExpression)
            {
                // Both cron strings are kept so the entry shows the schedule before and after.
                data["oldSched"] = oldConfig.CronExpression;
                data["newSched"] = newConfig.CronExpression;
            }

            // The parameter comparison takes the old parameters first and the new second, the
            // reverse of this method's order.
            data.AddRange(DbBackupParameters.AuditChanges(oldConfig.Parameters, newConfig.Parameters));

            return data;
        }

    }
}
