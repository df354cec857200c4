/*
 * Describes one entry in a backup listing: a folder holding .db files or a single .db file, with
 * its path and display name.
 */
namespace BelriZo.Business.BackupRestore
{
    public class DbRestoreSystemItem
    {
        public enum ItemType
        {
            Directory,
            File
        }

        public string Path { get; set; }

        public string Name { get; set; }

        public ItemType Type { get; set; }
    }
}
