using System.Collections.Generic;
using Microsoft.Win32;
using Pleasant.Configuration;

namespace Pleasant.RegistryAccess
{
	public enum RegistryKeyAccessScope
	{
		User,
		LocalMachine,
	}

	/// <summary>
	/// Keeps string values under HKCU or HKLM \Software\Pleasant Solutions\{subKey}.
	/// </summary>
	public class RegistryGlobalKeyValueStore : GlobalKeyValueStoreBase
	{
		private readonly string _keyPath;
		private readonly RegistryKey _root;

		public RegistryGlobalKeyValueStore(string subKey, RegistryKeyAccessScope scope)
		{
			_keyPath = @"Software\Pleasant Solutions\" + subKey;
			_root = scope == RegistryKeyAccessScope.LocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
		}

		public override bool TryGetValue(string key, out string value)
		{
			// A missing key, a missing value and a non-string value (such as a DWORD) all give
			// false.
			using (var registryKey = _root.OpenSubKey(_keyPath))
				value = registryKey?.GetValue(key) as string;
			return value != null;
		}

		protected override void Set(string key, string value)
		{
			// CreateSubKey creates the path when it is missing and opens it writable.
			using (var registryKey = _root.CreateSubKey(_keyPath))
			{
				// A null value deletes; false keeps an absent value from throwing.
				if (value == null) registryKey.DeleteValue(key, false);
				else registryKey.SetValue(key, value);
			}
		}

		public override bool Remove(string key)
		{
			// Opened writable, as DeleteValue needs.
			using (var registryKey = _root.OpenSubKey(_keyPath, true))
			{
				if (registryKey?.GetValue(key) == null) return false;
				registryKey.DeleteValue(key);
				return true;
			}
		}

		public override ICollection<string> Keys
		{
			get
			{
				// A snapshot of the names at this moment; an empty array when the key does not
				// exist.
				using (var registryKey = _root.OpenSubKey(_keyPath))
					return registryKey?.GetValueNames() ?? new string[0];
			}
		}
	}
}
