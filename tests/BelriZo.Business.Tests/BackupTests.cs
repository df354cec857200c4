using System;
using System.IO;
using System.Linq;
using System.Threading;
using BelriZo.Business.BackupRestore;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Processing;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class BackupTests
    {
        [Fact]
        public void A_manual_backup_holds_the_vault_and_a_fresh_database_restored_from_it_reads_the_entry_back()
        {
            // An existing folder, as the data folder's Backups is after the first backup.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "belrizo_backups_" + Guid.NewGuid().ToString("N"))).FullName;
            BusinessSetup.Start();
            // Null until the first engine starts it, so the finally block shuts processing down
            // only when it was started.
            IProcessingEngine processing = null;
            try
            {
                // Declared out here because the entry is read back from the second, restored
                // database.
                Guid entryId;
                var business = Service.Get<IBelriZoBusinessLayer>();
                // The first engine is disposed before the restore, so the backup is restored into
                // a separate, freshly seeded database.
                using (BusinessSetup.NewSeededEngine())
                {
                    processing = Service.Get<IProcessingEngine>();
                    processing.Start();
                    var backups = Service.Get<IDbBackupRestoreBusinessLayer>();
                    var admin = BusinessSetup.ContextOf("admin");
                    var root = business.ReadCredentialGroup(admin, null, 0).Id;
                    var folderId = business.CreateCredentialGroup(admin, new CredentialGroup { Name = "Servers", ParentId = root });
                    entryId = business.CreateCredential(admin, new Credential { Name = "Mail", Username = "postmaster", Password = "s3cret", CredentialGroupId = folderId });

                    // As the backup page saves its settings and its "backup now" button runs the manual trigger.
                    var config = backups.ReadBackupConfig(admin);
                    config.Parameters.Folder = folder;
                    backups.UpdateBackupConfig(admin, config);
                    backups.RunManualBackup(admin);
                    // Polls at most 300 times, 100 ms apart (about 30 seconds), until the manual
                    // trigger records a completion date.
                    for (int i = 0; i < 300 && !Completed(); i++)
                        Thread.Sleep(100);
                    Assert.True(Completed());
                }

                // Single: exactly one backup file must be in the folder. None, or a second run's
                // file, fails the test here.
                var file = Directory.GetFiles(folder, "Backup_*.db").Single();
                using (BusinessSetup.NewSeededEngine())
                {
                    var admin = BusinessSetup.ContextOf("admin");
                    using (var stream = File.OpenRead(file))
                    {
                        // The service of the running engine, as the site resolves it per request.
                        Service.Get<IDbBackupRestoreBusinessLayer>().RestoreFromFile(admin, stream, null);
                    }
                    // The restored database holds the backed-up server's users: the administrator signs in again.
                    admin = BusinessSetup.ContextOf("admin");
                    // The id from the first database is found because the restore brings back the
                    // backed-up rows with their ids.
                    var entry = business.ReadCredential(admin, entryId);
                    Assert.Equal("postmaster", entry.Username);
                    Assert.Equal("s3cret", business.ReadCredentialPassword(admin, entryId));
                    Assert.Equal("Servers", business.ReadCredentialGroup(admin, entry.CredentialGroupId, 0).Name);
                }
            }
            finally
            {
                // processing is null when the first engine failed before starting it.
                processing?.Shutdown(true);
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        /// <summary>A backup made with a key that holds a semicolon opens again with that key.</summary>
        [Fact]
        public void A_backup_whose_key_holds_a_semicolon_opens_with_that_key()
        {
            // A new name per run, so a file left by an earlier run is never opened.
            var file = Path.Combine(Path.GetTempPath(), "belrizo_backup_" + Guid.NewGuid().ToString("N") + ".db");
            BusinessSetup.Start();
            try
            {
                using (BusinessSetup.NewSeededEngine())
                {
                    // As the backup service writes one: a table, then the key set with rekey.
                    using (var made = Database.Create("SQLite", "Data Source=" + file))
                    {
                        made.Exec("CREATE TABLE Entry (Name TEXT)");
                        // In a connection string a semicolon separates settings, so this key
                        // checks that the open call keeps "pass;word" whole.
                        made.Exec("PRAGMA rekey='aes256:pass;word'");
                    }
                    using (var backup = Service.Get<IDbBackupRestoreService>().OpenDatabaseBackup(file, "pass;word"))
                    {
                        Assert.Contains(backup.GetTables(), t => t.Name == "Entry");
                    }
                }
            }
            finally
            {
                // File.Delete does not throw when the file was never written.
                File.Delete(file);
            }
        }

        /// <summary>
        /// A new scope on each poll, so each call reads the trigger row as it is stored now.
        /// </summary>
        private static bool Completed()
        {
            using (var scope = new DataScope(RepoSource.New()))
            {
                return scope.Repository.Single<Data.IManualTrigger>(DbBackupRestoreService.ManualTriggerId).LastCompletedDate != null;
            }
        }
    }
}
