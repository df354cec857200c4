/*
 * Returns a per-user GUID kept in isolated storage scoped to the user and assembly. The first call
 * creates the file and stores a new GUID as one line; later calls parse that line back.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Security.Policy;


namespace Pleasant.EnvironmentInfo.Internals
{
	internal class IsolatedStorageUserIdentifierProvider : IUserIdentifierProvider
	{
		#region Properties

		// get the unique user id
		public Guid UniqueIdentifier
		{
			// Serializes calls on one instance, so two calls through it cannot both see no file
			// and store different GUIDs.
			[MethodImpl(MethodImplOptions.Synchronized)]
			get
			{
				Url _appUrl = new Url("Pleasant.Core");
				IsolatedStorageFile isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _appUrl);
				Guid guid;

				IsolatedStorageFileStream isoFileStream;

				try
				{
					// Open throws FileNotFoundException when no GUID is stored yet, which selects
					// the create branch.
					isoFileStream = new IsolatedStorageFileStream("UserId.dat", FileMode.Open, isoStore);
				}
				catch (FileNotFoundException)
				{
					// if not exists, create
					isoFileStream = new IsolatedStorageFileStream("UserId.dat", FileMode.Create, isoStore);
					guid = Guid.NewGuid();

					var writer = new StreamWriter(isoFileStream);
					writer.WriteLine(guid);
					// Closing the writer flushes the GUID text into the file.
					writer.Close();

					isoStore.Close();
					isoStore.Dispose();

					return guid;
				}

				// exists? load

				var isoReader = new StreamReader(isoFileStream);
				// read guid from file stream
				guid = new Guid(isoReader.ReadLine());
				isoReader.Close();

				isoStore.Close();
				isoStore.Dispose();

				return guid;
			}
		}
		#endregion
	}
}
