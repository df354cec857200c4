/*
 * Copies the default engine's database into a standalone SQLite file, optionally keyed with an
 * aes256 prefix, and restores the live database from such a file. CreateBackup copies on a
 * background task and flags progress once the source is in a transaction. OpenDatabaseBackup
 * checks that a file decrypts and holds tables, and restore calls it before anything is shut down.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelveTec;
using Pleasant.Processing;
using BelriZo.Business.Data;
using BeltaTor;
using IUser = BeltaTor.Model.IUser;

namespace BelriZo.Business.BackupRestore
{
    public class DbBackupRestoreService : IDbBackupRestoreService
    {
        private readonly static Pleasant.Logging.ILog _log = Pleasant.Logging.LogManager.GetCurrentClassLogger();
        private readonly DatabaseEngine _engine;
        private readonly IAuditService _auditService;
        private readonly IProcessingEngine _procEngine;

        public static readonly Guid ManualTriggerId = new Guid("4E374B89-0A66-4114-A306-718C2DB61FD7");
        public static readonly Guid ManualProcessorId = new Guid("FE75F07C-2C54-4509-BFC2-6B50EE020FD6");
        public static readonly Guid SchedTriggerId = new Guid("3C61669B-8BFA-4D36-A063-866CE6D8A2F5");
        public static readonly Guid SchedProcessorId = new Guid("76C64E95-F97D-48F8-96E3-4949BF702C8A");

        public DbBackupRestoreService(IDatabaseEngineRegistry dbEngineRegistry, IAuditService auditService, IProcessingEngine processingEngine)
        {
            // The default engine is read once here and used for every later backup and restore.
            _engine = dbEngineRegistry.DefaultEngine;
            _auditService = auditService;
            _procEngine = processingEngine;
        }
        

        #region IDbBackupRestoreService
        /// <summary>
        /// Set once the polling loop ends and cleared in finally whatever the copy's outcome, so it
        /// is true only around the final Wait.
        /// </summary>
        public bool IsBackupInProgress { get; private set; }

        public void CreateBackup(string destFilePath, string key)
        {
            // Without the BackupRestore feature nothing is written and no error is raised.
            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.BackupRestore))
            {
                return;
            }

            // A bare file name yields an empty folder, which CreateDirectory rejects and which
            // surfaces as the InvalidOperationException below.
            var folder = Path.GetDirectoryName(destFilePath);
            try
            {
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                else
                {
                    // Reading the folder's access control list probes access; any failure other
                    // than the platform one is wrapped with the folder named.
                    Directory.GetAccessControl(folder);
                }
            }
            catch (PlatformNotSupportedException)
            {
                // Mono keeps no access control lists to read: the folder exists, and the copy tells whether it may be written.
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(String.Format("'{0}' cannot be created or insufficient write permissions.", folder), ex);
            }

            var connStr = "Data Source=" + destFilePath;

            using (var dbSource = _engine.CreateDatabase())
            using (var dbDest = Database.Create("SQLite", connStr))
            {
                try
                {
                    var copier = new DataCopier();
                    // The copy runs on a task while this thread polls every 100 ms until the
                    // source opens a transaction or the copy ends; Wait then rethrows a copy
                    // failure wrapped in an AggregateException.
                    var task = Task.Factory.StartNew(() => copier.CopyDatabase(dbSource, dbDest));
                    while (!dbSource.InTransaction && !task.IsCompleted)
                    {
                        Thread.Sleep(100);
                    }
                    IsBackupInProgress = true;
                    task.Wait();
                }
                finally
                {
                    IsBackupInProgress = false;
                }

                // The key is applied after the copy with the same aes256 prefix
                // GetConnectionStringForEncryptedFile uses, so both must stay in step; single
                // quotes are doubled, so a'b becomes rekey='aes256:a''b'. A blank key leaves the
                // file unencrypted.
                if (!string.IsNullOrWhiteSpace(key))
                {
                    var aes256Key = "aes256:" + key;
                    dbDest.Exec("PRAGMA rekey='" + aes256Key.Replace("'", "''") + "'");
                }
            }
        }

        public void RestoreDatabaseFromBackup(BelriZoDataContext dataContext, string sourceFilePath, string key)
        {
            // An inherited scope with an active transaction makes restore throw; this check comes
            // before the feature check, so it applies even without the feature.
            using (var scope = new DataScope(RepoSource.Inherit()))
            {
                if (scope.Repository.TransactionIsActive)
                {
                    throw new BLFaultException("Transaction is active, restore cannot occur while wrapped in a transactional scope", null);
                }
            }

            if (!PasswordServerActivation.HasFeature(PasswordServerActivation.BackupRestore))
            {
                return;
            }

            using (var scope = new DataScope())
            {
                var runtimeUser = scope.Repository.Single<Data.IUser>(dataContext.CurrentUser.Id);
                if (!runtimeUser.HasPermission(new DatabaseBackupRestorePermission()))
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + runtimeUser.UserName + "\" does not have permission to restore the database.");
                }
            }

            // The backup is opened and validated before the engines stop, so a missing file or
            // wrong key fails with the live database untouched.
            using (var db = OpenDatabaseBackup(sourceFilePath, key))
            using (var dbDest = _engine.CreateDatabase())
            {
                try
                {
                    _engine.Shutdown();
                    _procEngine.Shutdown(true);

                    var copier = new DataCopier();

                    // Foreign keys stay off while everything is dropped and copied, so tables can
                    // be removed and filled in any order.
                    dbDest.DisableForeignKeys();
                    dbDest.DropEverything();
                    copier.CopyDatabase(db, dbDest);
                    dbDest.EnableForeignKeys();
                }
                finally
                {
                    // Both engines restart whether or not the copy succeeded; any exception still
                    // propagates after this and skips the audit.
                    _engine.Initialize();
                    _procEngine.Start();
                }
            }

            var context = new BelriZoDataContext(Guid.Empty, "Backup Restore Service", "0.0.0.0", Guid.NewGuid().ToString(), AuditSessionType.Internal);

            var auditData = new AuditData {{"backup", "backup"}};
            _auditService.Success(context, AuditEventBase.RestorationOccurred, new AuditObjects{ AuditData = auditData });
        }

        public Database OpenDatabaseBackup(string filePath, string key)
        {
            if (!File.Exists(filePath))
            {
                throw new BLFaultException("The file does not exist.", null);
            }

            var dbBackupConnStr = GetConnectionStringForEncryptedFile(filePath, key);

            var db = Database.Create("SQLite", dbBackupConnStr);
            try
            {
                using (var cmd = db.CreateCommand())
                {
                    // Reading sqlite_master forces the file to be decrypted, so a wrong key and a
                    // non-database file both end as InvalidDataException.
                    cmd.CommandText = "SELECT * FROM " + db.QuoteTable(new MetaTableName(null, "sqlite_master"));
                    try
                    {
                        cmd.ExecuteDataTable();
                    }
                    catch (Exception ex)
                    {
                        _log.Error("The file is not a database or cannot be decrypted with the given key.", ex);
                        throw new InvalidDataException("The file is not a database or cannot be decrypted with the given key.", ex);
                    }

                    if (!db.GetTables().Any())
                    {
                        throw new BLFaultException("The database does not contain any tables.", null);
                    }
                }
                return db;
            }
            catch (Exception)
            {
                // On any failure the connection is disposed before rethrowing; on success the
                // caller owns it and must dispose it.
                _log.Info("Error caught, disposing of database");
                db.Dispose();
                _log.Info("Database disposed, rethrowing error");
                throw;
            }
        }

        private static string GetConnectionStringForEncryptedFile(string filePath, string key)
        {
            var dbBackupConnStr = "Data Source=" + filePath;

            if (string.IsNullOrWhiteSpace(key))
            {
                return dbBackupConnStr;
            }
            // The builder quotes the value, so a key containing ; or = cannot split the connection
            // string.
            var keyBuilder = new System.Data.Common.DbConnectionStringBuilder();
            keyBuilder["Key"] = "aes256:" + key;
            dbBackupConnStr += ";" + keyBuilder.ConnectionString;
            return dbBackupConnStr;
        }
        #endregion
    }
}
