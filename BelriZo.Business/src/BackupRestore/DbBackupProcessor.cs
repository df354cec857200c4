/*
 * Runs one backup job: picks the target folder, has the lazily resolved backup service write a
 * timestamped copy, reopens it as a check, audits the event and then deletes the oldest files
 * sharing the prefix. The steps run in that order, so a copy that fails to write or verify is
 * neither audited nor followed by deletions.
 */
using System;
using System.IO;
using System.Linq;
using Common.Logging;
using BelriZo.Business.Data;
using Pleasant.EnvironmentInfo;
using Pleasant.Processing;
using IUser = BeltaTor.Model.IUser;

namespace BelriZo.Business.BackupRestore
{
    public class DbBackupProcessor : Processor<DbBackupParameters>
    {
        public const string DefaultBackupFolder = "Backups";
        private static readonly ILog _log = LogManager.GetCurrentClassLogger();
        private readonly IAuditService _auditService;
        private readonly Lazy<IDbBackupRestoreService> _dbService;
        private readonly IDataFolderProvider _dataFolderProvider;

        public DbBackupProcessor(Lazy<IDbBackupRestoreService> dbBackupRestoreService, IDataFolderProvider dataFolderProvider, IAuditService auditService)
        {
            _auditService = auditService;
            _dbService = dbBackupRestoreService;
            _dataFolderProvider = dataFolderProvider;
        }

        public override string Name
        {
            get { return "Database Backup"; }
        }

        public override string Description
        {
            get { return "Set up automated database backups."; }
        }

        public override bool Accepts(Type type)
        {
            return AcceptsNull(type);
        }

        public override Type YieldsFor(Type input)
        {
            ThrowExceptionIfNotAccepted(input);

            return null;
        }

        public override IEnumerableDataSourceFactory Execute(DbBackupParameters parameters, IEnumerableDataSourceFactory dataSourceFactory)
        {
            // An empty or null Folder falls back to the Backups subfolder of the data folder; a
            // whitespace-only value is kept as given.
            var folder = !String.IsNullOrEmpty(parameters.Folder) ? parameters.Folder : Path.Combine(_dataFolderProvider.DataFolder, DefaultBackupFolder);

            // A path starting with exactly two backslashes gets two more prepended, so
            // \\host\share becomes \\\\host\share; a path starting with three or more is left
            // alone.
            if (folder.StartsWith("\\\\") && !folder.StartsWith("\\\\\\"))
            {
                folder = "\\\\" + folder;
            }

            // Names come out as Prefix_yyyy-MM-dd_HH_mm_ss_xxxxxx.db in local time, where the six
            // hex characters from a new GUID make a clash between runs in the same second
            // unlikely.
            var nowStr = DateTime.Now.ToString("yyyy-MM-dd_HH_mm_ss");
            var uniqueStr = Guid.NewGuid().ToString().Substring(0, 6);
            var fileName = String.Format("{0}_{1}_{2}.db", parameters.Prefix, nowStr, uniqueStr);
            var filePath = Path.Combine(folder, fileName);
            _dbService.Value.CreateBackup(filePath, parameters.Key);

            // Opening and disposing at once verifies the copy: it throws if the file is missing,
            // unreadable with the key or has no tables, as also happens when CreateBackup skipped
            // writing.
            using (_dbService.Value.OpenDatabaseBackup(filePath, parameters.Key))
            {
            }

            // The internal context, with an empty user id, is made the ambient context before the
            // audit call.
            var context = new BelriZoDataContext(Guid.Empty, "Backup Restore Service", "0.0.0.0", Guid.NewGuid().ToString(), AuditSessionType.Internal);
            Pleasant.DependencyInjection.Service.Get<AmbientBelriZoDataContextProvider>().SetContext(context);
            var auditData = new AuditData();
            auditData["filePath"] = filePath;
            _auditService.Success(context, AuditEventBase.BackupOccurred, new AuditObjects
                {
                    AuditData = auditData,
                });

            if (Directory.Exists(folder))
            {
                // If we have more files matching whatever destination prefix we're default with 
                // than we're allowed to, then get rid of them.
                var files = Directory.GetFiles(folder, parameters.Prefix + "*.db");
                int filesLength = files.Length;
                // Example: seven matching files with NumberOfBackups 5 delete the two with the
                // earliest creation times; with 0, every match, the new backup included, is
                // deleted.
                if (filesLength > parameters.NumberOfBackups)
                {
                    var oldestFiles = files.OrderBy(File.GetCreationTime);
                    int counter = 0;

                    foreach (var file in oldestFiles)
                    {
                        try
                        {
                            // An IOException is logged and rethrown, ending the pass with the
                            // backup already made and audited; other exceptions propagate
                            // unlogged.
                            File.Delete(file);
                            counter++;
                        }
                        catch (IOException ex)
                        {
                            _log.Error("Could not delete a db backup file from " + folder + " when exceeded the desirable number of backups of " + parameters.NumberOfBackups, ex);
                            throw;
                        }
                        // We need to know when to stop since we are deleting files from the collection
                        if (counter == filesLength - parameters.NumberOfBackups)
                        {
                            break;
                        }
                    }
                }
            }

            return null;
        }
    }
}
