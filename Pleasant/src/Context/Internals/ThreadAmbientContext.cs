using System.Collections;
using System.Collections.Generic;

namespace Pleasant.Context.Internals
{
	/// <summary>
	/// The ambient values of a program outside a web request: each thread has its own.
	/// </summary>
	internal class ThreadAmbientContext : IAmbientContext
	{
		/// <summary>
		/// ThreadStatic gives each thread its own dictionary. A field initializer would run on one
		/// thread only, so Values creates the dictionary lazily. Values do not follow work that
		/// moves to another thread.
		/// </summary>
		[System.ThreadStatic]
		private static Dictionary<string, object> _values;

		private static IDictionary<string, object> Values => _values ?? (_values = new Dictionary<string, object>());

		/// <summary>
		/// A missing key gives default(T); a value of another type throws InvalidCastException.
		/// </summary>
		public T Get<T>(string key) => Values.TryGetValue(key, out var value) ? (T)value : default(T);

		/// <summary>
		/// Unlike Get, the indexer throws KeyNotFoundException for a missing key.
		/// </summary>
		public object this[string key] { get => Values[key]; set => Values[key] = value; }
		public ICollection<string> Keys => Values.Keys;
		ICollection<object> IDictionary<string, object>.Values => Values.Values;
		public int Count => Values.Count;
		public bool IsReadOnly => false;
		public void Add(string key, object value) => Values.Add(key, value);
		public void Add(KeyValuePair<string, object> item) => Values.Add(item);
		public void Clear() => Values.Clear();
		public bool Contains(KeyValuePair<string, object> item) => Values.Contains(item);
		public bool ContainsKey(string key) => Values.ContainsKey(key);
		public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => Values.CopyTo(array, arrayIndex);
		public bool Remove(string key) => Values.Remove(key);
		public bool Remove(KeyValuePair<string, object> item) => Values.Remove(item);
		public bool TryGetValue(string key, out object value) => Values.TryGetValue(key, out value);
		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => Values.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
