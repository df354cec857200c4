using System.IO;


namespace Pleasant.IO
{
    /// <summary>
    /// Helpers for working with directories.
    /// </summary>
    public static class CoreDirectory
    {
        /// <summary>
        /// Copies files and subdirectories recursively into target, creating folders as needed.
        /// </summary>
        public static void CopyDirectory(DirectoryInfo source, DirectoryInfo target) {
            // Kind of a hack to prevent file corruption if target is the same as source
            if (source.FullName.ToLower() == target.FullName.ToLower())
            {
                return;
            }

            // Check if the target directory exists, if not, create it.
            if (!Directory.Exists(target.FullName)) {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it’s new directory.
            foreach (FileInfo fi in source.GetFiles()) {
                // The true argument overwrites any files that already exist in the target.
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories()) {
                var nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyDirectory(diSourceSubDir, nextTargetSubDir);
            }
        }
    }
}
