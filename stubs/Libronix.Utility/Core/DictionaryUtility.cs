// Stands in for Libronix.Utility.DictionaryUtility (outside utility library): dictionary helpers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Libronix.Utility
{
	public static class DictionaryUtility
	{
		public static ReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this Dictionary<TKey, TValue> dictionary) => new ReadOnlyDictionary<TKey, TValue>(dictionary);

		/// <summary>
		/// True when both are null, or both have the same keys with equal values.
		/// </summary>
		public static bool AreEqual<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> first, IReadOnlyDictionary<TKey, TValue> second, IEqualityComparer<TValue> valueComparer = null)
		{
			if (first == null || second == null)
				return first == null && second == null;
			if (first.Count != second.Count)
				return false;
			valueComparer ??= EqualityComparer<TValue>.Default;
			return first.All(pair => second.TryGetValue(pair.Key, out var value) && valueComparer.Equals(pair.Value, value));
		}

		public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) => dictionary.TryGetValue(key, out var value) ? value : default;

		// these two keep calls on the concrete dictionaries (which are also IReadOnlyDictionary) from being ambiguous
		// with the framework's GetValueOrDefault
		public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) => dictionary.TryGetValue(key, out var value) ? value : default;

		public static TValue GetValueOrDefault<TKey, TValue>(this ReadOnlyDictionary<TKey, TValue> dictionary, TKey key) => dictionary.TryGetValue(key, out var value) ? value : default;

		public static TValue GetOrAddValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> createValue)
		{
			if (!dictionary.TryGetValue(key, out var value))
			{
				value = createValue(key);
				dictionary.Add(key, value);
			}
			return value;
		}

		public static TValue GetOrAddValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new() => dictionary.GetOrAddValue(key, _ => new TValue());
	}
}
