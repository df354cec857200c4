/*
 * Keeps the license key, the activation request id and the activation lease in separate files
 * inside the folder from the data folder provider, and reads or deletes them on demand. Every
 * public method goes through one of three private helpers that build the path the same way. Saving
 * or clearing the key or the lease then raises a domain event, while the request id methods raise
 * none.
 */
using System;
using System.IO;
using Pleasant.Activation;
using Pleasant.Activation.Events.License;
using Pleasant.Activation.Events.Lease;
using Pleasant.EnvironmentInfo;
using Pleasant.Events.Domain;
using Pleasant.Licensing.Data;

namespace BelriZo.Business.Activation
{
    public class BelriZoActivationStore : IActivationStore
    {
        private const string LicenseKeyFile = "License.key";
        private const string RequestIdFile = "Request.dat";
        private const string LeaseFile = "ActivationLease.dat";
        private readonly IDataFolderProvider _dataFolderProvider;

        public BelriZoActivationStore(IDataFolderProvider dataFolderProvider)
        {
            _dataFolderProvider = dataFolderProvider ?? throw new ArgumentNullException(nameof(dataFolderProvider));
        }

        public void SaveLicenseKey(string licenseKey)
        {
            SaveToFile(LicenseKeyFile, writer => writer.WriteLine(licenseKey));
            // The event is raised only after the file has been written and closed, so a failed
            // write raises nothing.
            DomainEvents.Raise(new SaveLicenseEvent());
        }

        public string GetLicenseKey()
        {
            return GetFromFile(LicenseKeyFile, reader => reader.ReadLine());
        }

        public void ClearLicenseKey()
        {
            ClearFile(LicenseKeyFile);
            DomainEvents.Raise(new ClearLicenseEvent());
        }


        public void SaveRequestId(Guid requestId)
        {
            SaveToFile(RequestIdFile, writer => writer.WriteLine(requestId));
        }

        public Guid? GetRequestId()
        {
            // The explicit Guid? type argument makes a missing file return null rather than
            // Guid.Empty.
            return GetFromFile<Guid?>(RequestIdFile, reader => Guid.Parse(reader.ReadLine()));
        }

        public void ClearRequestId()
        {
            ClearFile(RequestIdFile);
        }


        public void SaveActivationLease(ActivationTransferObject lease)
        {
            // The lease writes straight to the writer's underlying file stream instead of through
            // the writer.
            SaveToFile(LeaseFile, writer => lease.SaveToStream(writer.BaseStream));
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
            var filePath = $@"{_dataFolderProvider.DataFolder}\{fileName}";
            // Checking first makes clearing a value that was never saved a no-op.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        private void SaveToFile(string fileName, Action<StreamWriter> saveFunc)
        {
            // FileMode.Create overwrites any existing file, so each save fully replaces the
            // earlier value.
            using (var fileStream = new FileStream($@"{_dataFolderProvider.DataFolder}\{fileName}", FileMode.Create))
            using (var streamWriter = new StreamWriter(fileStream))
            {
                saveFunc(streamWriter);
            }
        }

        /// <summary>
        /// Only a missing file is turned into the type's default, such as null for the key or
        /// request id. Other IO errors and exceptions from convertFunc reach the caller.
        /// </summary>
        private TOutput GetFromFile<TOutput>(string fileName, Func<StreamReader, TOutput> convertFunc)
        {
            var filePath = $@"{_dataFolderProvider.DataFolder}\{fileName}";
            try
            {
                using (var fileStream = new FileStream(filePath, FileMode.Open))
                using (var reader = new StreamReader(fileStream))
                {
                    return convertFunc(reader);
                }
            }
            catch (FileNotFoundException)
            {
                // a missing file means the activation has not been set up yet
                return default(TOutput);
            }
        }
    }
}
