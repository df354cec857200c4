/*
 * Runs database backup configuration, manual backups, backup listing and restores. Each public
 * method sends its private Do* method through a BusinessWrapper, and each path reaches a
 * DatabaseBackupRestorePermission check. Configuration is stored on a scheduled trigger and a
 * manual trigger, each with one processor carrying the same DbBackupParameters; updating rewrites
 * both and registers them with the processing engine. Restores pause the wrapper and pass a file
 * path to the restore service. A failure becomes a RestoreException, which is audited as an error
 * before its inner fault is thrown. CombineWithinFolder keeps caller-supplied paths inside the
 * backup folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Common.Logging;
using Pleasant;
using MelveTec;
using Pleasant.EnvironmentInfo;
using Pleasant.Formatters;
using Pleasant.Processing;
using BelriZo.Business.Data;
using IScheduledTrigger = BelriZo.Business.Data.IScheduledTrigger;
using IManualTrigger = BelriZo.Business.Data.IManualTrigger;

namespace BelriZo.Business.BackupRestore
{
    public class DbBackupRestoreBusinessLayer : IDbBackupRestoreBusinessLayer
    {
        /// <summary>
        /// Root for relative configured backup folders, and the folder used when the configured
        /// folder starts with a backslash.
        /// </summary>
        private readonly string _dataFolder;
        /// <summary>
        /// Uploaded restore files are written here under a new GUID name and deleted after the
        /// restore attempt.
        /// </summary>
        private readonly string _tempFolder;
        private readonly BusinessWrapper _businessWrapper;
        private readonly IAuditService _auditService;
        private readonly IDbBackupRestoreService _dbService;
        private readonly IProcessingEngine _engine;
        private static readonly ILog _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Folder paths are read from the providers once here, so the instance keeps those values
        /// for its lifetime.
        /// </summary>
        public DbBackupRestoreBusinessLayer(IDataFolderProvider dataFolderProvider, ITempFolderProvider tempFolderProvider, IAuditService auditService, IDbBackupRestoreService dbBackupRestoreService, IProcessingEngine engine)
        {
            _dataFolder = dataFolderProvider.DataFolder;
            _tempFolder = tempFolderProvider.TempFolder;
            _businessWrapper = new BusinessWrapper();
            _auditService = auditService;
            _dbService = dbBackupRestoreService;
            _engine = engine;
        }

        public DbBackupConfig ReadBackupConfig(BelriZoDataContext dataContext)
        {
            // Each public method runs its private Do* counterpart through the BusinessWrapper; the
            // permission checks happen in the Do* methods.
            return _businessWrapper.DoBusinessWork(() => DoReadBackupConfig(dataContext));
        }

        public void UpdateBackupConfig(BelriZoDataContext dataContext, DbBackupConfig parameters)
        {
            _businessWrapper.DoBusinessWork(() => DoUpdateBackupConfig(dataContext, parameters));
        }

        public void RunManualBackup(BelriZoDataContext dataContext)
        {
            _businessWrapper.DoBusinessWork(() => DoRunManualBackup(dataContext));
        }

        public IEnumerable<DbRestoreSystemItem> ReadLocalBackups(BelriZoDataContext dataContext, string path)
        {
            return _businessWrapper.DoBusinessWork(() => DoReadLocalBackups(dataContext, path));
        }

        public string GetBackupFolder(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoGetBackupFolder(dataContext));
        }

        public void RestoreFromFile(BelriZoDataContext dataContext, Stream fileStream, string key)
        {
            _businessWrapper.DoBusinessWork(() =>
            {
                try
                {
                    // Pausing the wrapper brackets only the restore itself; the finally unpauses
                    // even when the restore throws, so the wrapper is running again before a
                    // RestoreException is audited.
                    try
                    {
                        BusinessWrapper.PauseBusinessWrapper();
                        DoRestoreFromFile(dataContext, fileStream, key);
                    }
                    finally
                    {
                        BusinessWrapper.UnPauseBusinessWrapper();
                    }
                }
                catch (RestoreException ex)
                {
                    // Audits the failure as an error and throws the wrapped BLFaultException;
                    // exceptions of any other type leave this block unchanged.
                    ProcessRestoreException(dataContext, ex);
                }
            }, false);
        }

        public void RestoreFromBackup(BelriZoDataContext dataContext, string path, string key)
        {
            _businessWrapper.DoBusinessWork(() =>
            {
                try
                {
                    // Same pause, restore, unpause and audit sequence as RestoreFromFile, but
                    // restoring from a file already under the backup folder.
                    try
                    {
                        BusinessWrapper.PauseBusinessWrapper();
                        DoRestoreFromBackup(dataContext, path, key);
                    }
                    finally
                    {
                        BusinessWrapper.UnPauseBusinessWrapper();
                    }
                }
                catch (RestoreException ex)
                {
                    ProcessRestoreException(dataContext, ex);
                }
            }, false);
        }

        #region Private Implementation

        private string DoGetBackupFolder(BelriZoDataContext dataContext)
        {
            var config = DoReadBackupConfig(dataContext);
            return DoGetBackupFolder(config);
        }

        private string DoGetBackupFolder(DbBackupConfig config)
        {
            // Parameters is null when the processor's parameter object could not be read, and that
            // is reported as missing configuration.
            if (config.Parameters == null) throw new BLFaultException("No backup configuration found");
            string configured = config.Parameters.Folder;

            // A configured folder beginning with a backslash resolves to the data folder; for
            // example \backups yields _dataFolder, while D:\Backups is returned as is.
            return configured.StartsWith("\\") ? _dataFolder : configured;
        }

        /// <summary>
        /// Given the supplied data context, read the backup configuration from the database (the scheduled trigger's state and cron expression, and the DbBackupParameters of its processor instance)
        /// </summary>
        /// <param name="dataContext">Data context to work with to read the configuration</param>
        /// <returns>The backup configuration</returns>
        private DbBackupConfig DoReadBackupConfig(BelriZoDataContext dataContext)
        {
            using (var x = new DataScope())
            {
                CheckAccess(dataContext, "read the backup configuration");

                // The scheduled trigger and its processor are looked up by fixed IDs from
                // DbBackupRestoreService; if either is missing, a fault is thrown.
                var trigger = x.Repository.SingleOrDefault<IScheduledTrigger>(DbBackupRestoreService.SchedTriggerId);
                if (trigger == null) throw new BLFaultException("No instance of scheduled backup trigger found");

                var processor = trigger.Processors.SingleOrDefault(p => p.Id == DbBackupRestoreService.SchedProcessorId);
                if (processor == null) throw new BLFaultException("No instance of backup processor found");

                DbBackupParameters parms;
                // A NullReferenceException while reading the parameter object leaves Parameters
                // null instead of failing; DoUpdateBackupConfig then seeds defaults.
                try
                {
                    parms = (DbBackupParameters)processor.ParameterObject;
                }
                catch (NullReferenceException)
                {
                    parms = null;
                }

                // Enabled is true only when the BackupRestore feature is activated and the trigger
                // is enabled; a licensed but disabled trigger reports false.
                return new DbBackupConfig
                       {
                           Enabled = PasswordServerActivation.HasFeature(PasswordServerActivation.BackupRestore) && trigger.Enabled,
                           CronExpression = trigger.CronExpression,
                           Parameters = parms,
                       };
            }
        }

        /// <summary>
        /// Given a BelriZoDataContext and new configuration, perform all updates of triggers and processors
        /// </summary>
        /// <param name="dataContext">Data context to use to perform data work</param>
        /// <param name="config">Configuration to update to (where to backup, when to backup, that sorta thang)</param>
        private void DoUpdateBackupConfig(BelriZoDataContext dataContext, DbBackupConfig config)
        {
            using (var x = new DataScope())
            {
                // The access check sits outside the try, so an access-denied fault reaches the
                // caller unchanged rather than as the generic update fault.
                CheckAccess(dataContext, "update backup configuration");

                try
                {
                    // Single throws when a trigger or processor is missing or duplicated, and the
                    // catch below turns that into the generic fault.
                    var trigger = x.Repository.Single<IScheduledTrigger>(DbBackupRestoreService.SchedTriggerId);
                    var processor = trigger.Processors.Single(p => p.Id == DbBackupRestoreService.SchedProcessorId);
                    var mTrigger = x.Repository.Single<IManualTrigger>(DbBackupRestoreService.ManualTriggerId);
                    var mProcessor = mTrigger.Processors.Single(p => p.Id == DbBackupRestoreService.ManualProcessorId);
                    var currentConfig = DoReadBackupConfig(dataContext);
                    if (currentConfig.Parameters == null)
                    {
                        //seed the config with the default parameters
                        currentConfig.Parameters = new DbBackupParameters();
                    }
                    // Changes are computed before the folder is rooted below, so the audit
                    // compares the folder as submitted with the stored one.
                    var changes = DbBackupConfig.AuditChanges(config, currentConfig);
                    // A relative folder is anchored under the data folder; for example, backups
                    // becomes Path.Combine(_dataFolder, "backups"). This changes the caller's
                    // config object.
                    if (!Path.IsPathRooted(config.Parameters.Folder))
                    {
                        config.Parameters.Folder = Path.Combine(_dataFolder, config.Parameters.Folder);
                    }
                    trigger.Name = "SchedBackupProcessTrigger";
                    trigger.Enabled = config.Enabled;
                    trigger.CronExpression = config.CronExpression;
                    processor.ActualProcessorType = typeof(DbBackupProcessor);
                    processor.ParameterObject = config.Parameters;
                    // Clearing and then re-adding leaves the trigger with exactly this one
                    // processor.
                    trigger.Processors.Clear();
                    trigger.Processors.Add(processor);
                    mTrigger.Name = "ManualBackupProcessTrigger";
                    // The manual trigger is always enabled and is given the same parameters object
                    // as the scheduled processor.
                    mTrigger.Enabled = true;
                    mTrigger.ActualTriggerType = typeof(DbBackupProcesrTrigger);
                    mProcessor.ActualProcessorType = typeof(DbBackupProcessor);
                    mProcessor.ParameterObject = config.Parameters;
                    mTrigger.Processors.Clear();
                    mTrigger.Processors.Add(mProcessor);
                    // Both triggers are registered with the engine and the success is audited
                    // before the repository is flushed, so a failing Flush comes after an already
                    // recorded audit and registration.
                    _engine.Register(trigger);
                    _engine.Register(mTrigger);
                    _auditService.Success(dataContext, AuditEventBase.BackupConfigured, new AuditObjects(auditData: changes));
                    x.Repository.Flush();
                }
                catch (Exception)
                {
                    // Every failure in the block, whatever its type, is replaced by this one
                    // message, and the original exception is not attached.
                    throw new BLFaultException("Error occurred updating triggers and processors");
                }
            }
        }

        /// <summary>
        /// fire the manual trigger to start a backup
        /// </summary>
        private void DoRunManualBackup(BelriZoDataContext dataContext)
        {
            CheckAccess(dataContext, "run manual backup");

            try
            {
                // The trigger audit is written before firing, so it stays recorded even if
                // FireTrigger throws and the generic fault is raised.
                _auditService.Success(dataContext, AuditEventBase.BackupTriggered, new AuditObjects());
                // Fires, by type, the manual trigger that DoUpdateBackupConfig registers with
                // ActualTriggerType DbBackupProcesrTrigger.
                _engine.FireTrigger<DbBackupProcesrTrigger>();
            }
            catch (Exception)
            {
                throw new BLFaultException("Could not start the backup process");
            }
        }

        /// <summary>
        /// Given the context and a path, read the contents of the directory ensuring that the requesting user has access
        /// </summary>
        /// <param name="dataContext">Data context to use to perform data work</param>
        /// <param name="path">Path of the folder to list, relative to the backup folder</param>
        /// <returns>Enumerable containing a path to a directory or file</returns>
        private IEnumerable<DbRestoreSystemItem> DoReadLocalBackups(BelriZoDataContext dataContext, string path)
        {
            // Reading the configuration performs its own access check first, so a user without
            // permission fails there before the explicit check.
            var config = DoReadBackupConfig(dataContext);
            CheckAccess(dataContext, "read backups on the server");

            // The requested path is resolved inside the backup folder; a path that escapes it
            // throws before any directory is touched.
            var fullPath = CombineWithinFolder(DoGetBackupFolder(config), path);
            if (!Directory.Exists(fullPath))
            {
                throw new BLFaultExceptionInvalidArgument("The specified backup folder path does not exist");
            }
            var dir = new DirectoryInfo(fullPath);

            // Only subfolders holding at least one .db file directly are listed, and they come
            // before the .db files. Each Path joins the caller's relative path with the entry
            // name, so it can be passed back in.
            var result = dir.EnumerateDirectories().Where(d => d.GetFiles("*.db").Length > 0)
                            .Select(d => new DbRestoreSystemItem
                                         {
                                             Path = Path.Combine(path, d.Name),
                                             Name = d.Name,
                                             Type = DbRestoreSystemItem.ItemType.Directory
                                         }).ToList();
            result.AddRange(dir.EnumerateFiles("*.db")
                               .Select(f => new DbRestoreSystemItem
                                            {
                                                Path = Path.Combine(path, f.Name),
                                                Name = string.Format("{0} ({1})", f.Name, SizeFormatter.ByteSize(f.Length, 2, true)),
                                                Type = DbRestoreSystemItem.ItemType.File
                                            }));

            return result;
        }

        private void DoRestoreFromFile(BelriZoDataContext dataContext, Stream fileStream, string key)
        {
            CheckAccess(dataContext, "restore database from a file");

            // A fresh GUID file name keeps concurrent uploads from overwriting each other in the
            // temp folder.
            var localFile = Guid.NewGuid() + ".db";
            var path = Path.Combine(_tempFolder, localFile);
            var binaryReader = new BinaryReader(fileStream);
            // The stream must report its Length. Above Int32.MaxValue bytes, Convert.ToInt32
            // throws outside the try below, so that failure is not audited as a restore failure.
            Int32 length = Convert.ToInt32(fileStream.Length);
            using (var stream = new FileStream(path, FileMode.Create))
            {
                stream.Write(binaryReader.ReadBytes(length), 0, length);
            }

            try
            {
                _dbService.RestoreDatabaseFromBackup(dataContext, path, key);
            }
            catch (Exception)
            {
                // Any restore failure becomes a RestoreException with the uploaded-file audit
                // data; the original exception's message is not included.
                var auditData = new AuditData
                                {
                                    {"backup", "uploaded file"}
                                };
                throw new RestoreException(AuditEventBase.RestorationOccurred, 
                                           new AuditObjects(auditData: auditData), 
                                           new BLFaultException("Could not restore database from uploaded file"));
            }
            finally
            {
                // The temp copy is removed whether or not the restore succeeded; an IOException
                // from the delete is only logged, so it cannot replace the restore's outcome.
                if (File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch (IOException ex)
                    {
                        _log.Error("Could not delete a temporary file " + path + " at the end of restore process.", ex);
                    }
                }
            }
        }

        private void DoRestoreFromBackup(BelriZoDataContext dataContext, string path, string key)
        {
            var config = DoReadBackupConfig(dataContext);
            CheckAccess(dataContext, "restore database from a local backup");

            try
            {
                // Path resolution is inside the try, so a path outside the backup folder is also
                // audited as a failed restore, with the message appended.
                var fullPath = CombineWithinFolder(DoGetBackupFolder(config), path);
                _dbService.RestoreDatabaseFromBackup(dataContext, fullPath, key);
            }
            catch (Exception ex)
            {
                // The audit records the caller's relative path, not the resolved full path.
                var auditData = new AuditData
                                {
                                    {"backup", path}
                                };
                throw new RestoreException(AuditEventBase.RestorationOccurred,
                                           new AuditObjects(auditData: auditData),
                                           new BLFaultException("Could not restore database from " + path + "\n" + ex.Message));
            }
        }

        /// <summary>
        /// Returns the absolute path for relativePath under baseFolder and rejects anything that
        /// resolves outside it. For base C:\Data\Backups, daily\a.db passes, while ..\Other
        /// resolves to C:\Data\Other and is refused.
        /// </summary>
        private static string CombineWithinFolder(string baseFolder, string relativePath)
        {
            // A null or empty base falls back to the current directory.
            var fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            var fullPath = Path.GetFullPath(Path.Combine(fullBase, relativePath));
            // The trailing separator stops a sibling such as C:\Data\BackupsOld from passing as
            // inside C:\Data\Backups.
            var baseWithSeparator = fullBase.EndsWith(Path.DirectorySeparatorChar.ToString())
                                        ? fullBase
                                        : fullBase + Path.DirectorySeparatorChar;
            // The base itself is accepted, as for an empty or "." relative path; both comparisons
            // ignore case.
            if (!fullPath.Equals(fullBase, StringComparison.OrdinalIgnoreCase) &&
                !fullPath.StartsWith(baseWithSeparator, StringComparison.OrdinalIgnoreCase))
            {
                throw new BLFaultExceptionInvalidArgument("The specified path is outside of the backup folder");
            }
            return fullPath;
        }

        private void CheckAccess(BelriZoDataContext dataContext, string action)
        {
            var currentUser = dataContext.CurrentUser;
            // The denial message names the user and the attempted action.
            if (!currentUser.HasPermission(new DatabaseBackupRestorePermission()))
            {
                throw new BLFaultExceptionAccessDenied("Access denied. \"" + currentUser.UserName + "\" does not have the access to: " + action);
            }
        }

        private void ProcessRestoreException(BelriZoDataContext dataContext, RestoreException exception)
        {
            // The error audit is written before the inner exception is thrown, so the caller
            // receives the BLFaultException rather than the RestoreException.
            _auditService.Error(dataContext, exception.AuditEventType, exception.AuditObjects);
            throw exception.ExceptionToThrow;
        }
        
        #endregion
    }

    /// <summary>
    /// Carries the audit event, the audit objects and the exception to surface out of the restore
    /// methods, so the wrapper lambdas can audit once and rethrow.
    /// </summary>
    internal class RestoreException : Exception
    {
        public IAuditEventType AuditEventType { get; private set; }
        public AuditObjects AuditObjects { get; private set; }
        public Exception ExceptionToThrow { get; private set; }

        public RestoreException(IAuditEventType type, AuditObjects objects, Exception exception)
        {
            AuditEventType = type;
            AuditObjects = objects;
            ExceptionToThrow = exception;
        }
    }
}
