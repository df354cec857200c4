namespace Pleasant.Configuration
{
	/// <summary>
	/// A store of settings by key.
	/// </summary>
	public abstract class SettingStorageBase
	{
		public abstract void Set(string key, object value);

		public abstract bool Contains(string key);

		/// <exception cref="System.Collections.Generic.KeyNotFoundException">The key is not stored.</exception>
		public abstract object Get(string key);

		public virtual string GetString(string key) => (string)Get(key);
	}
}
