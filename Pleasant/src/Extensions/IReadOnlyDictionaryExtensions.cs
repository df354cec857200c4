using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Pleasant.Extensions
{
	/// <summary>
	/// Extension methods for the <see cref="IReadOnlyDictionary{TKey, TValue}"/> interface.
	/// </summary>
	public static class IReadOnlyDictionaryExtensions
	{
		#region Methods

		/// <summary>
		/// Gets the value associated with the specified key. If it is not found,
		/// the default value of <typeparamref name="TValue"/> is returned.
		/// </summary>
		/// <typeparam name="TKey">The type of the key.</typeparam>
		/// <typeparam name="TValue">The type of the value.</typeparam>
		/// <param name="dict">The dictionary to search.</param>
		/// <param name="key">The key whose value should be fetched.</param>
		/// <returns>The associated value, or the default value of <typeparamref name="TValue"/> if neither read-only
		/// dictionary nor its base collections contain the key.</returns>
		public static TValue GetOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key)
		{
			// TryGetValue sets result to default(TValue) on a miss, so no branch is needed; a
			// stored default value cannot be told apart from a missing key.
			TValue result;
			dict.TryGetValue(key, out result);
			return result;
		}

		/// <summary>
		/// Gets the value associated with the specified key. If it is not found,
		/// the default value of <typeparamref name="TValue"/> is returned.
		/// </summary>
		/// <typeparam name="TKey">The type of the key.</typeparam>
		/// <typeparam name="TValue">The type of the value.</typeparam>
		/// <param name="dict">The dictionary to search.</param>
		/// <param name="key">The key whose value should be fetched.</param>
		/// <returns>The associated value, or the default value of <typeparamref name="TValue"/> if neither read-only
		/// dictionary nor its base collections contain the key.</returns>
		public static TValue GetOrDefault<TKey, TValue>(this ReadOnlyDictionary<TKey, TValue> dict, TKey key)
		{
			// ReadOnlyDictionary implements both IDictionary and IReadOnlyDictionary, so a call on
			// it directly would be ambiguous; the cast chooses the read-only overload.
			return ((IReadOnlyDictionary<TKey, TValue>)dict).GetOrDefault(key);
		}
		#endregion
	}
}
