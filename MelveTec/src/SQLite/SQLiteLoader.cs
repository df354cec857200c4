using Pleasant.Core;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.IO;
using System;
using System.Data.Common;
using System.Reflection;

namespace MelveTec.SQLite
{
    internal class SQLiteLoader
    {
        /// <summary>
        /// Set once by LoadAssemblyIfNeeded and then reused. Being static, it is shared by every
        /// caller in the process.
        /// </summary>
        private static Assembly _SQLiteAssembly;

        private static void LoadAssemblyIfNeeded()
        {
            if (_SQLiteAssembly != null)
                return;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the resource whose
            // native code fits the running process is chosen.
            String assemblyName = (IntPtr.Size == 8 ? "MelveTec.SQLite.System.Data.SQLite.x64.dll" : "MelveTec.SQLite.System.Data.SQLite.x86.dll");
            ITempFileGenerator tempFileGenerator = Service.Get<ITempFileGenerator>();
            // The bytes are written under the name System.Data.SQLite.dll. The returned path is
            // also the base for the ".config" file written next to it.
            string tempFile = tempFileGenerator.GetFile(typeof(SQLiteLoader).Assembly.GetEmbeddedResource(assemblyName).Data, "System.Data.SQLite.dll");
            // Mono finds the native library through the mapping in the config file beside the assembly.
            System.IO.File.WriteAllBytes(tempFile + ".config", typeof(SQLiteLoader).Assembly.GetEmbeddedResource("MelveTec.SQLite.System.Data.SQLite.dll.config").Data);
            _SQLiteAssembly = Assembly.LoadFrom(tempFile);
            // The loaded copy is not on the normal probing path, so this handler supplies it. The
            // comma keeps the match to that exact simple name: "System.Data.SQLite, Version=..."
            // matches, but "System.Data.SQLite.Linq, ..." does not.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler((sender, args) =>
            {
                if (args.Name.StartsWith("System.Data.SQLite,") == false)
                    return null;

                return _SQLiteAssembly;
            });
        }

        /// <summary>
        /// The type name is built under the System.Data.SQLite namespace. If the name is unknown,
        /// GetType returns null and Activator.CreateInstance throws.
        /// </summary>
        private static object CreateInstance(string type)
        {
            SQLiteLoader.LoadAssemblyIfNeeded();
            return Activator.CreateInstance(_SQLiteAssembly.GetType("System.Data.SQLite." + type));
        }

        public static DbConnection CreateSQLiteConnection()
        {
            var connection = (DbConnection)CreateInstance("SQLiteConnection");
            connection.StateChange += Connection_StateChange;
            return connection;
        }

        private static void Connection_StateChange(object sender, System.Data.StateChangeEventArgs e)
        {
            if (e.OriginalState == System.Data.ConnectionState.Broken || e.OriginalState == System.Data.ConnectionState.Closed || e.OriginalState == System.Data.ConnectionState.Connecting)
            {
                if (e.CurrentState == System.Data.ConnectionState.Open)
                {
                    var connection = (DbConnection)sender;
                    using (DbCommand command = new EnhancedCommand(connection.CreateCommand(), null))
                    {
                        command.CommandText = "PRAGMA foreign_keys = ON";

                        // The key is read as the connection string quotes it, so a key holding ';', '=' or quotes
                        // comes back whole.
                        var connectionStringBuilder = new DbConnectionStringBuilder { ConnectionString = connection.ConnectionString };
                        String key = connectionStringBuilder.ContainsKey("Key") ? (String)connectionStringBuilder["Key"] : null;
                        if (String.IsNullOrEmpty(key) == false)
                        {
                            // Single quotes are doubled to stay inside the SQL literal; for
                            // example ab'c becomes 'ab''c'.
                            command.CommandText += "; PRAGMA key = '" + key.Replace("'", "''") + "'";
                        }
                        // Write-ahead logging: a connection that has read does not block another's commit (a sign-in
                        // commits its own transaction while the business wrapper's, on another connection, is open).
                        command.CommandText += "; PRAGMA journal_mode = WAL";

                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        public static DbDataAdapter CreateSQLiteDataAdapter()
        {
            return (DbDataAdapter)CreateInstance("SQLiteDataAdapter");
        }

        public static DbCommand CreateDbCommand()
        {
            return (DbCommand)CreateInstance("SQLiteCommand");
        }
    }
}
