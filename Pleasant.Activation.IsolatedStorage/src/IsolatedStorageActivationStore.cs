/*
 * Persists a license key, an activation request id and an activation lease as three separate files
 * in a per-user isolated store tied to the product folder name. Every public save, get and clear
 * method goes through one of three private helpers. Each helper opens the store, acts on one file
 * and then disposes the store. Saving or clearing the key or the lease raises a domain event after
 * the file work returns, while request id changes raise no event.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Policy;
using Pleasant.Activation.Events.Lease;
using Pleasant.Activation.Events.License;
using Pleasant.EnvironmentInfo;
using Pleasant.Events.Domain;
using Pleasant.Licensing.Data;

namespace Pleasant.Activation.IsolatedStorage
{
    public class IsolatedStorageActivationStore : IActivationStore
    {
        /// <summary>
        /// Each piece of data has its own file, so clearing one of them leaves the other two in
        /// place.
        /// </summary>
        private const string LicenseKeyFile = "License.key";
        private const string RequestIdFile = "Request.dat";
        private const string LeaseFile = "ActivationLease.dat";

        private readonly IProductFolderNameProvider _nameProvider;

        public IsolatedStorageActivationStore(IProductFolderNameProvider nameProvider)
        {
            if (nameProvider == null) throw new ArgumentNullException("nameProvider");

            _nameProvider = nameProvider;
        }

        public void SaveLicenseKey(string licenseKey)
        {
            // Saving replaces any earlier key, so only the last saved key is kept, and the event
            // below is raised only if the write did not throw.
            SaveToFile(LicenseKeyFile, writer =>
            {
                writer.WriteLine(licenseKey);
            });
            DomainEvents.Raise(new SaveLicenseEvent());
        }

        public string GetLicenseKey()
        {
            // Only the first line is read, and a missing file gives null.
            return GetFromFile(LicenseKeyFile, reader => reader.ReadLine());
        }

        public void ClearLicenseKey()
        {
            ClearFile(LicenseKeyFile);
            DomainEvents.Raise(new ClearLicenseEvent());
        }

        public void SaveRequestId(Guid requestId)
        {
            SaveToFile(RequestIdFile, writer =>
            {
                // The Guid is written in its default hyphenated text form, which Guid.Parse in
                // GetRequestId reads back.
                writer.WriteLine(requestId);
            });
        }

        public Guid? GetRequestId()
        {
            // The cast makes TOutput a nullable Guid, so a missing file returns null instead of
            // Guid.Empty.
            return GetFromFile(RequestIdFile, reader => (Guid?)Guid.Parse(reader.ReadLine()));
        }

        public void ClearRequestId()
        {
            ClearFile(RequestIdFile);
        }

        public void SaveActivationLease(ActivationTransferObject lease)
        {
            SaveToFile(LeaseFile, writer =>
            {
                // The lease serializes straight into the underlying stream rather than through the
                // writer's text methods.
                lease.SaveToStream(writer.BaseStream);
            });
            DomainEvents.Raise(new SaveLeaseEvent());
        }

        public ActivationTransferObject GetActivationLease()
        {
            return GetFromFile(LeaseFile, reader => ActivationTransferObject.LoadFromStream(reader.BaseStream));
        }

        public void ClearActivationLease()
        {
            ClearFile(LeaseFile);
            DomainEvents.Raise(new ClearLeaseEvent());
        }

        private void ClearFile(string fileName)
        {
            // The existence check makes clearing an absent file a no-op.
            using (var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, new Url(_nameProvider.Name)))
            {
                if (store.FileExists(fileName))
                    store.DeleteFile(fileName);
            }
        }

        private TOutput GetFromFile<TOutput>(string fileName, Func<StreamReader, TOutput> convertFunc)
        {
            try
            {
                // Every helper opens the same store, scoped to the current user and to an assembly
                // identity built as a Url from the product name, so different product names get
                // separate stores.
                using (var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, new Url(_nameProvider.Name)))
                {
                    using (var isoStream = new IsolatedStorageFileStream(fileName, FileMode.Open, store))
                    {
                        using (var reader = new StreamReader(isoStream))
                        {
                            return convertFunc(reader);
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                // Only a missing file counts as empty, and here default is null for the string,
                // nullable Guid and lease readers, while other failures propagate.
                return default(TOutput);
            }
        }

        private void SaveToFile(string fileName, Action<StreamWriter> saveFunc)
        {
            using (var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, new Url(_nameProvider.Name)))
            {
                // FileMode.Create truncates an existing file, so a save replaces all of the
                // previous content.
                using (var isoStream = new IsolatedStorageFileStream(fileName, FileMode.Create, store))
                {
                    using (var writer = new StreamWriter(isoStream))
                    {
                        // The writer is disposed after the callback returns, which flushes any
                        // buffered text before the stream closes.
                        saveFunc(writer);
                    }
                }
            }
        }
    }
}
