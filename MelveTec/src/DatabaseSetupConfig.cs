/*
 * Persists one database choice per project as a two-line text file in the folder given by the
 * IDataFolderProvider service: the database type on the first line, then the connection string.
 * SaveConnectionInfo writes them in that order and GetConnectionInfo reads them back the same way.
 */
using System.IO;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;

namespace MelveTec
{
    public static class DatabaseSetupConfig
    {
        public static ConnectionInfo GetConnectionInfo(string projectName)
        {
            var file = MakeConnectionConfigFilePath(projectName);

            // Null means no connection has been saved for this project yet.
            if (!File.Exists(file))
                return null;

            using (var reader = new StreamReader(file))
            {
                // ReadLine returns null if the file has fewer lines, so either value can come back
                // null.
                var type = reader.ReadLine();
                var connectionString = reader.ReadLine();

                return new ConnectionInfo(type, connectionString);
            }
        }
        public static void SaveConnectionInfo(string projectName, ConnectionInfo connectionInfo)
        {
            var file = MakeConnectionConfigFilePath(projectName);

            // File.Create truncates any existing file, so each save replaces the previous one.
            using (var fs = File.Create(file))
            using (TextWriter writer = new StreamWriter(fs))
            {
                writer.WriteLine(connectionInfo.DatabaseType);
                writer.WriteLine(connectionInfo.ConnectionString);
            }
        }
        private static string MakeConnectionConfigFilePath(string projectName)
        {
            var dataFolder = Service.Get<IDataFolderProvider>().DataFolder;
            // Creating the folder is a no-op when it already exists, so both reading and saving
            // can call this safely.
            Directory.CreateDirectory(dataFolder);

            // For example, project "Shop" maps to Shop.connConfig inside the data folder.
            var file = Path.Combine(dataFolder, projectName + ".connConfig");
            return file;
        }
    }
}
