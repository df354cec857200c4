/*
 * Holds the form input for restoring the database from an encrypted backup. It carries a required
 * key of at most 32 characters, a file path and a read-only data folder, plus a static flag saying
 * whether the activation grants the backup-restore feature.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using BelriZo.Localization;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMRestoreDatabase
    {
        [ReadOnly(true)]
        public static bool HasRestoreFeature
        {
            // Asks the activation each time the property is read; nothing is cached.
            get { return BelriZo.Business.Data.PasswordServerActivation.HasFeature(PasswordServerActivation.BackupRestore); }
        }

        [StringLength(32, ErrorMessageResourceType = typeof(BelriZo_Website_Resources), ErrorMessageResourceName = "RestoreEncyptionKeyLengthError")]
        [Display(Name = "RestoreEncryptionKey", ResourceType = typeof(BelriZo_Website_Resources), Description = "RestoreEncryptionKeyDescription")]
        [Required]
        public string Key { get; set; }
        
        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "EncryptionFilePath")]
        public string Path { get; set; }

        [ReadOnly(true)]
        public string DataFolder { get; set; }
    }
}
