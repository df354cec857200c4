using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Pleasant.Configuration
{
	/// <summary>
	/// String values by name, kept outside the program (registry, protected storage). Reading a
	/// name that is not stored gives null.
	/// </summary>
	public interface IGlobalKeyValueStore : IDictionary<string, string>
	{
	}

	/// <summary>
	/// The dictionary members of a store, on the four that each store writes.
	/// </summary>
	public abstract class GlobalKeyValueStoreBase : IGlobalKeyValueStore
	{
		public abstract bool TryGetValue(string key, out string value);

		protected abstract void Set(string key, string value);

		public abstract bool Remove(string key);

		public abstract ICollection<string> Keys { get; }

		public string this[string key]
		{
			// The indexer gives null for a missing key instead of throwing, as
			// IGlobalKeyValueStore states.
			get { TryGetValue(key, out var value); return value; }
			set { Set(key, value); }
		}

		public void Add(string key, string value)
		{
			// Add refuses a key that is already stored, as a dictionary does; the indexer
			// overwrites instead.
			if (ContainsKey(key)) throw new ArgumentException("The key is already stored: " + key, nameof(key));
			Set(key, value);
		}

		public bool ContainsKey(string key) => TryGetValue(key, out _);

		public ICollection<string> Values => Keys.Select(k => this[k]).ToList();

		public int Count => Keys.Count;

		public bool IsReadOnly => false;

		public void Clear()
		{
			// Keys is copied first, so removing entries does not change the collection being
			// iterated.
			foreach (var key in Keys.ToList()) Remove(key);
		}

		public void Add(KeyValuePair<string, string> item) => Add(item.Key, item.Value);

		public bool Contains(KeyValuePair<string, string> item) => TryGetValue(item.Key, out var value) && value == item.Value;

		public bool Remove(KeyValuePair<string, string> item) => Contains(item) && Remove(item.Key);

		public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex) => this.ToList().CopyTo(array, arrayIndex);

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() =>
			Keys.Select(k => new KeyValuePair<string, string>(k, this[k])).ToList().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>
	/// Keeps the values of another store encrypted with DPAPI (ProtectedData) and an entropy.
	/// </summary>
	public class ProtectedDataGlobalKeyValueStore : GlobalKeyValueStoreBase
	{
		private readonly IGlobalKeyValueStore _store;
		private readonly DataProtectionScope _scope;
		private readonly byte[] _entropy;

		public ProtectedDataGlobalKeyValueStore(IGlobalKeyValueStore store, DataProtectionScope scope, byte[] entropy)
		{
			_store = store ?? throw new ArgumentNullException(nameof(store));
			_scope = scope;
			_entropy = entropy;
		}

		public override bool TryGetValue(string key, out string value)
		{
			value = null;
			// A missing key and a stored null both read as not found.
			if (!_store.TryGetValue(key, out var stored) || stored == null) return false;
			// The inner store only holds strings, so the DPAPI output is kept as Base64. Unprotect
			// throws CryptographicException when the scope or entropy differs from the one used to
			// write.
			value = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), _entropy, _scope));
			return true;
		}

		protected override void Set(string key, string value)
		{
			// A null value is stored as null, which TryGetValue then reports as not found.
			_store[key] = value == null ? null : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), _entropy, _scope));
		}

		/// <summary>
		/// Removing keys and listing them need no decryption, so both go straight to the inner
		/// store.
		/// </summary>
		public override bool Remove(string key) => _store.Remove(key);

		public override ICollection<string> Keys => _store.Keys;
	}
}
