/*
 * Counts how many times a trial has been used and stores the count as one text line in isolated
 * storage scoped to the current user and the given assembly identity. The trial counts as expired
 * once the count reaches the limit. The constructor loads the count at once, and creates the file
 * with zero if it is absent. Each increment writes the new count back and then raises the
 * trial-expired notification if the limit has been reached.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Policy;

namespace Pleasant.Registration
{
	public class TrialUsageLimit : Trial
	{
		public const string UsageCountProperty = "UsageCount";

		private int _UsageCount;
		private readonly object _AssemblyIdentity;
		private readonly string _FileName;

		public TrialUsageLimit(string urlString, string fileName, int usageLimit)
			: this(new Url(urlString), fileName, usageLimit)
		{
		}

		public TrialUsageLimit(object assemblyIdentity, string fileName, int usageLimit)
		{
			_AssemblyIdentity = assemblyIdentity;
			_FileName = fileName;

			UsageLimit = usageLimit;

			LoadUsageCount();
		}

		protected void LoadUsageCount()
		{
			var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
			IsolatedStorageFileStream fileStream;
			try
			{
				fileStream = new IsolatedStorageFileStream(_FileName, FileMode.Open, store);
			}
			catch (FileNotFoundException)
			{
				store.Close();
				store.Dispose();
				UsageCount = 0;
				StoreUsageCount();
				return;
			}

			var reader = new StreamReader(fileStream);
			// Only the first line is read, and an empty or non-numeric line makes int.Parse throw.
			UsageCount = int.Parse(reader.ReadLine());
			reader.Close();

			store.Close();
			store.Dispose();
		}

		protected void StoreUsageCount()
		{
			var store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
			// FileMode.Create replaces any existing file, so it keeps only the latest count.
			var fileStream = new IsolatedStorageFileStream(_FileName, FileMode.Create, store);

			var writer = new StreamWriter(fileStream);
			writer.WriteLine(UsageCount);
			writer.Close();

			store.Close();
			store.Dispose();
		}

		public void IncrementUsageCount()
		{
			UsageCount += 1;
			StoreUsageCount();

			if (IsTrialExpired)
				OnTrialExpired();
		}

		public int UsageCount
		{
			get { return _UsageCount; }
			protected set
			{
				_UsageCount = value;
				NotifyPropertyChanged(UsageCountProperty);
			}
		}

		public int UsageLimit { get; protected set; }
		/// <summary>
		/// Increments are not capped, so this can go negative: a limit of 5 with a count of 6 gives
		/// -1.
		/// </summary>
		public int UsagesLeft { get { return UsageLimit - UsageCount; } }

		public override bool IsTrialExpired { get { return UsageCount >= UsageLimit; } }
	}
}
