using System.Linq;
using System.Security.Policy;
using System.IO;
using System.IO.IsolatedStorage;

namespace Pleasant.Security
{
    /// <summary>
    /// A trial that expires itself after being used a specific number of times.
    /// </summary>
    /// <example><code><![CDATA[
    /// //Create a trial limited to 30 per url, stored in file "usages.txt" in user local isolated storage based on the url.
    /// var trial = new TrialUsageLimit("http://myurl.example", "usages.txt", 30);
    /// 
    /// //Function is expired
    /// if(trial.IsTrialExpired) trial.DoStuffThatShowsTrialExpired();
    /// ]]></code></example>
    public class TrialUsageLimit : Trial
    {
        public const string UsageCountProperty = "UsageCount";
        private int _UsageCount;
        /// <summary>
        /// Used as the assembly evidence for the isolated store, so each different identity keeps
        /// its own count.
        /// </summary>
        private readonly object _AssemblyIdentity;
        private readonly string _FileName;

        /// <summary>
        /// Creates a trial.
        /// </summary>
        /// <param name="urlString">A url which is used to have unique usage counts per url.</param>
        /// <param name="fileName">Where the the usage counts are stored in local user isolated storage, per domain. Make sure the domain has permissions to this file. Try storing in a folder visible to all users.</param>
        /// <param name="usageLimit">The number of times a function can run until it expires itself.</param>
        public TrialUsageLimit(string urlString, string fileName, int usageLimit)
            : this(new Url(urlString), fileName, usageLimit)
        {
        }
        /// <summary>
        /// Creates a trial.
        /// </summary>
        /// <param name="assemblyIdentity">Used to have unique usage counts per assembly. Typically use a Url.</param>
        /// <param name="fileName">Where the the usage counts are stored in local user isolated storage, per domain.  Make sure the domain has permissions to this file. Try storing in a folder visible to all users.</param>
        /// <param name="usageLimit">The number of times a function can run until it expires itself.</param>
        public TrialUsageLimit(object assemblyIdentity, string fileName, int usageLimit)
        {
            _AssemblyIdentity = assemblyIdentity;
            _FileName = fileName;
            UsageLimit = usageLimit;
            // Loading in the constructor means a missing file is created with a count of zero as
            // soon as the object is built.
            LoadUsageCount();
        }

        /// <summary>
        /// Loads the usage count from the file or creates the file and sets it to zero.
        /// </summary>
        protected void LoadUsageCount()
        {
            // The store is scoped by user and assembly identity, so other users and other
            // identities see separate files.
            var isolatedStorageFile = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
            IsolatedStorageFileStream stream;
            try
            {
                stream = new IsolatedStorageFileStream(_FileName, FileMode.Open, isolatedStorageFile);
            }
            catch (FileNotFoundException)
            {
                isolatedStorageFile.Close();
                isolatedStorageFile.Dispose();
                UsageCount = 0;
                StoreUsageCount();
                return;
            }
            var reader = new StreamReader(stream);
            // Expects the first line to be an integer; an empty or edited file makes int.Parse
            // throw, or ReadLine return null.
            UsageCount = int.Parse(reader.ReadLine());
            // Closing the reader also closes the stream, which releases the file before the store
            // is closed.
            reader.Close();
            isolatedStorageFile.Close();
            isolatedStorageFile.Dispose();
        }

        /// <summary>
        /// Saves the usage count to the file.
        /// </summary>
        protected void StoreUsageCount()
        {
            var isolatedStorageFile = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);

            // FileMode.Create truncates any existing file, so the file only ever holds the latest
            // count.
            var stream = new IsolatedStorageFileStream(_FileName, FileMode.Create, isolatedStorageFile);

            var writer = new StreamWriter(stream);
            writer.WriteLine(UsageCount);

            writer.Close();
            isolatedStorageFile.Close();
            isolatedStorageFile.Dispose();
        }

        /// <summary>
        /// Increments the usage counter, stores it and raises the trial expired notification once the limit is reached.
        /// </summary>
        public void IncrementUsageCount()
        {
            // The count is saved on every call, even past the limit, and TrialExpired is raised
            // again on each call once expired.
            UsageCount += 1;
            StoreUsageCount();
            if (IsTrialExpired)
                OnTrialExpired();
        }
        /// <summary>
        /// Gets the number of times the function has already been executed.
        /// </summary>
        /// <remarks>When using the default values of this class this value can generally be modified by the user.
        /// </remarks>
        public int UsageCount
        {
            get
            {
                return _UsageCount;
            }
            protected set
            {
                _UsageCount = value;
                // Each change raises a notification under the UsageCount name, including the first
                // load in the constructor.
                NotifyPropertyChanged(UsageCountProperty);
            }
        }
        /// <summary>
        /// Gets the number of times the function can be executed until it is considered expired (trial expired).
        /// </summary>
        public int UsageLimit { get; protected set; }
        /// <summary>
        /// Gets the number of uses left until the function has expired.
        /// </summary>
        public int UsagesLeft
        {
            get
            {
                return this.Getter(
                    () => UsagesLeft,
                    () => UsageLimit - UsageCount);}
        }
        /// <summary>
        /// Indicates whether the trial period for this function is expired.
        /// </summary>
        /// <remarks>A trial can expire if the function is called a set number of times, or some other mechanism to limit the lifetime of the function.</remarks>
        public override bool IsTrialExpired
        {
            get
            {
                return this.Getter(
                    () => IsTrialExpired,
                    () => UsageCount >= UsageLimit);
            }
        }
    }
}
