/*
 * Copies legacy license files from isolated storage into the data folder. It opens the store
 * scoped to the user and assembly, with a Url evidence built from the product folder name. It then
 * copies License.key and then ActivationLease.dat, each only when the store has the file and the
 * data folder does not, so files already in the data folder are never overwritten. An
 * IsolatedStorageException, for example when the store cannot be opened, is swallowed so startup
 * goes on. An exception of that kind on the first file also skips the second.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Policy;
using MelveTec;
using Pleasant.EnvironmentInfo;
using Pleasant.Logging;

namespace BelriZo.Web
{
    public class IsolatedStorageLicenseMigrator : ILicenseMigrator
    {
        private IDataFolderProvider DataFolderProvider { get; }
        private IProductFolderNameProvider NameProvider { get; }

        public IsolatedStorageLicenseMigrator( IDataFolderProvider dataFolderProvider,
                                               IProductFolderNameProvider nameProvider )
        {
            DataFolderProvider = dataFolderProvider;
            NameProvider = nameProvider;
        }

        public void MigrateLicenseFiles()
        {
            try
            {
                using ( IsolatedStorageFile isoStore = IsolatedStorageFile
                                                      .GetStore( IsolatedStorageScope.User | IsolatedStorageScope.Assembly,
                                                                 null,
                                                                 new Url( NameProvider.Name ) ) )
                {
                    MigrateFileFromIsolatedStorage( isoStore, "License.key" );
                    MigrateFileFromIsolatedStorage( isoStore, "ActivationLease.dat" );
                }
            }
            catch ( IsolatedStorageException )
            {
            }
        }

        private void MigrateFileFromIsolatedStorage( IsolatedStorageFile isoStore, string fileName )
        {
            string desiredFilePath = Path.Combine( DataFolderProvider.DataFolder, fileName );
            // The copy is skipped when the source is missing or the target already exists. Running
            // this again after a copy does nothing.
            if ( isoStore.FileExists( fileName ) && !File.Exists( desiredFilePath ) )
            {
                using ( IsolatedStorageFileStream fileStream = isoStore.OpenFile( fileName, FileMode.Open ) )
                {
                    var licenseReader = new StreamReader( fileStream );

                    using ( var licenseWriter = new StreamWriter( desiredFilePath ) )
                    {
                        // The whole file is read as text and written with the StreamWriter default
                        // UTF-8 encoding, replacing nothing because the target did not exist.
                        licenseWriter.Write( licenseReader.ReadToEnd() );
                    }
                }
            }
        }
    }
}
