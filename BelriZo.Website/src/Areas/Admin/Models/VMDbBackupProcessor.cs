/*
 * View models for the database backup settings form. VMDbBackupProcessor holds the enabled flag
 * and cron schedule of a DbBackupConfig and nests VMDbBackupParameters for the backup count, key,
 * folder and file prefix. Each class has a parameterless constructor, a constructor that copies
 * from the business object, and a method that converts back. Building the parameters from a
 * business object also fills DefaultFolder from the registered data folder provider, but that
 * value is not carried back.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.BackupRestore;
using BelriZo.Business.Data;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Processing;
using Lang = BelriZo.Localization.BelriZo_Website_Resources;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMDbBackupParameters
    {
        [Required]
        [Display(Name = "BackupNumberOfBackups", ResourceType = typeof(Lang))]
        [Range(1, int.MaxValue, ErrorMessageResourceName = "BackupInvalidNumberOfBackupsError", ErrorMessageResourceType = typeof(Lang))]
        public int NumberOfBackups { get; set; }

        /// <summary>
        /// Key is required and may be at most 32 characters; StringLength sets only a maximum here,
        /// so shorter keys pass.
        /// </summary>
        [Display(Name = "BackupEncryptionKey", ResourceType = typeof(Lang), Description = "BackupEncryptionKeyDescription")]
        [Required]
        [StringLength(32, ErrorMessageResourceName = "BackupEncryptionKeyLengthError", ErrorMessageResourceType = typeof(Lang))]
        public string Key { get; set; }

        /// <summary>
        /// Only the copying constructor sets this, and ToParameterObject leaves it out.
        /// </summary>
        public string DefaultFolder { get; set; }

        /// <summary>
        /// Folder is optional, but when given it must be 1 to 150 letters, digits, colons, spaces,
        /// underscores, slashes, backslashes, dots or hyphens (the stored folder is a path of this platform).
        /// </summary>
        [Display(Name = "BackupFolderPath", ResourceType = typeof(Lang), Description = "BackupFolderPathDescription")]
        [RegularExpression(@"^[a-zA-Z0-9: _/.\\-]{1,150}$", ErrorMessageResourceName = "BackupFolderNameError", ErrorMessageResourceType = typeof(Lang))]
        public string Folder { get; set; }

        /// <summary>
        /// Prefix must be 1 to 100 letters, digits, underscores or hyphens, so it cannot contain
        /// dots, spaces or path separators.
        /// </summary>
        [Required]
        [Display(Name = "BackupFileNamePrefix", ResourceType = typeof(Lang), Description = "BackupFileNamePrefixDescription")]
        [RegularExpression(@"^[a-zA-Z0-9_-]{1,100}$", ErrorMessageResourceName = "BackupFileNamePrefixError", ErrorMessageResourceType = typeof(Lang))]
        public string Prefix { get; set; }

        public VMDbBackupParameters()
        {
        }

        public VMDbBackupParameters(DbBackupParameters parameters)
        {
            NumberOfBackups = parameters.NumberOfBackups;
            Key = parameters.Key;
            Folder = parameters.Folder;
            Prefix = parameters.Prefix;
            // The provider is resolved from the service locator at construction. A null result
            // throws ArgumentNullException, so the provider must be registered before this
            // constructor runs.
            var dataFolderProvider = Service.Get<IDataFolderProvider>();
            if (dataFolderProvider == null)
            {
                throw new ArgumentNullException("dataFolderProvider");
            }
            // Appends Backups with a backslash, so a data folder of C:\Data gives C:\Data\Backups.
            DefaultFolder = $"{dataFolderProvider.DataFolder}\\Backups";
        }

        public DbBackupParameters ToParameterObject()
        {
            return new DbBackupParameters()
            {
                NumberOfBackups = NumberOfBackups,
                Key = Key,
                Folder = Folder,
                Prefix = Prefix
            };
        }
    }

    public class VMDbBackupProcessor
    {
        /// <summary>
        /// Read from the activation state on each access rather than stored on the instance.
        /// </summary>
        [ReadOnly(true)]
        public static bool HasBackupFeature => PasswordServerActivation.HasFeature(PasswordServerActivation.BackupRestore);

        [Display(Name = "BackupEnableAutomatic", ResourceType = typeof(Lang))]
        [Required]
        public bool Enabled { get; set; }

        [Display(Name = "BackupSchedule", ResourceType = typeof(Lang))]
        public string CronExpression { get; set; }

        public VMDbBackupParameters Parameters { get; set; }

        public VMDbBackupProcessor()
        {
        }

        public VMDbBackupProcessor(DbBackupConfig config)
        {
            Enabled = config.Enabled;
            CronExpression = config.CronExpression;
            Parameters = new VMDbBackupParameters(config.Parameters);
        }

        /// <summary>
        /// Parameters must be set, since it is dereferenced. CronExpression is passed through as
        /// is.
        /// </summary>
        public DbBackupConfig ToBusinessObject()
        {
            return new DbBackupConfig()
            {
                Enabled = Enabled,
                CronExpression = CronExpression,
                Parameters = Parameters.ToParameterObject()
            };
        }
    }
}
