using System;
using System.IO.IsolatedStorage;
using System.Security.Policy;

namespace Pleasant.Registration.Tests
{
    /// <summary>A fresh application name, whose isolated storage is removed afterwards.</summary>
    public sealed class IsolatedStorageArea : IDisposable
    {
        /// <summary>
        /// The GUID keeps each test's storage apart from every other run's.
        /// </summary>
        public string Name { get; } = "PleasantRegistrationTests." + Guid.NewGuid().ToString("N");

        public void Dispose()
        {
            // The same user and assembly scope and Url evidence find the store that was written.
            IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, new Url(Name)).Remove();
        }
    }
}
