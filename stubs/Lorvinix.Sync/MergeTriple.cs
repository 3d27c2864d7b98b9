// Stands in for Lorvinix.Sync.MergeTriple<T> (outside sync library): three-way merge of two changes (Older,
// Newer) made to the same Original. A side that changed relative to Original wins; when both changed, Newer wins
// (or, for collections, the caller's conflict handler decides). Values are compared through IHasEquivalence<T>
// where they have it, element by element for collections and dictionaries, and with Equals otherwise.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Libronix.Utility;

namespace Lorvinix.Sync
{
	/// <summary>
	/// The original value and two changed values of one item, to be merged.
	/// </summary>
	public class MergeTriple<T>
	{
		/// <summary>
		/// The value both changes started from (may be null if the item did not exist).
		/// </summary>
		public T Original { get; set; }

		/// <summary>
		/// The older change.
		/// </summary>
		public T Older { get; set; }

		/// <summary>
		/// The newer change.
		/// </summary>
		public T Newer { get; set; }

		/// <summary>
		/// Merges one property: Older's value if only Older changed it, otherwise Newer's value.
		/// </summary>
		public TProp MergeProperty<TProp>(Func<T, TProp> getProperty)
		{
			return MergeProperty(getProperty, null);
		}

		/// <summary>
		/// Merges one property, comparing values with the given comparer.
		/// </summary>
		public TProp MergeProperty<TProp>(Func<T, TProp> getProperty, IEqualityComparer<TProp> comparer)
		{
			Func<TProp, TProp, bool> areSame = comparer == null ? (a, b) => AreSame(a, b) : comparer.Equals;
			TProp original = Get(Original, getProperty);
			TProp older = Get(Older, getProperty);
			TProp newer = Get(Newer, getProperty);
			return areSame(newer, original) ? older : newer;
		}

		/// <summary>
		/// Merges a set: an element stays if neither side removed it; an element added on either side is added.
		/// </summary>
		public IEnumerable<TItem> MergeSet<TItem>(Func<T, IEnumerable<TItem>> getSet)
		{
			var original = new HashSet<TItem>(Get(Original, getSet) ?? Enumerable.Empty<TItem>());
			var olderList = (Get(Older, getSet) ?? Enumerable.Empty<TItem>()).ToList();
			var older = new HashSet<TItem>(olderList);
			var newerList = (Get(Newer, getSet) ?? Enumerable.Empty<TItem>()).ToList();
			var newer = new HashSet<TItem>(newerList);
			return newerList.Where(x => older.Contains(x) || !original.Contains(x))
				.Concat(olderList.Where(x => !newer.Contains(x) && !original.Contains(x)))
				.Distinct()
				.ToList();
		}

		/// <summary>
		/// Merges a keyed collection. An element changed on one side only takes that side's value; an element removed
		/// on one side is removed unless the other side changed it; an element changed differently on both sides is
		/// replaced by what onConflict returns (for an element that both sides added, Original is Older's value).
		/// The result keeps Newer's order, with each element only Older has right after the element before it in Older.
		/// </summary>
		public IEnumerable<TItem> MergeCollection<TItem, TKey>(Func<T, IEnumerable<TItem>> getCollection, Func<TItem, TKey> getKey,
			Func<MergeTriple<TItem>, IEnumerable<TItem>> onConflict)
		{
			var originalList = (Get(Original, getCollection) ?? Enumerable.Empty<TItem>()).ToList();
			var olderList = (Get(Older, getCollection) ?? Enumerable.Empty<TItem>()).ToList();
			var newerList = (Get(Newer, getCollection) ?? Enumerable.Empty<TItem>()).ToList();
			var original = ToDictionary(originalList, getKey);
			var older = ToDictionary(olderList, getKey);
			var newer = ToDictionary(newerList, getKey);

			var keys = newerList.Select(getKey).Distinct().ToList();
			int position = 0;
			foreach (TKey key in olderList.Select(getKey))
			{
				if (!keys.Contains(key))
					keys.Insert(position, key);
				position = keys.IndexOf(key) + 1;
			}
			var result = new List<TItem>();
			foreach (TKey key in keys)
			{
				TItem originalItem, olderItem, newerItem;
				bool inOriginal = original.TryGetValue(key, out originalItem);
				bool inOlder = older.TryGetValue(key, out olderItem);
				bool inNewer = newer.TryGetValue(key, out newerItem);
				if (inOlder && inNewer)
				{
					if (AreSame(olderItem, newerItem) || (inOriginal && AreSame(originalItem, olderItem)))
						result.Add(newerItem);
					else if (inOriginal && AreSame(originalItem, newerItem))
						result.Add(olderItem);
					else
						result.AddRange(onConflict(new MergeTriple<TItem> { Original = inOriginal ? originalItem : olderItem, Older = olderItem, Newer = newerItem }));
				}
				else if (inOlder)
				{
					if (!inOriginal || !AreSame(originalItem, olderItem))
						result.Add(olderItem);
				}
				else if (!inOriginal || !AreSame(originalItem, newerItem))
				{
					result.Add(newerItem);
				}
			}
			return result;
		}

		static TValue Get<TValue>(T item, Func<T, TValue> getValue)
		{
			return item == null ? default(TValue) : getValue(item);
		}

		static Dictionary<TKey, TItem> ToDictionary<TItem, TKey>(IEnumerable<TItem> items, Func<TItem, TKey> getKey)
		{
			var dictionary = new Dictionary<TKey, TItem>();
			foreach (TItem item in items)
				dictionary[getKey(item)] = item;
			return dictionary;
		}

		internal static bool AreSame(object a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (a == null || b == null)
				return false;
			if (a is string)
				return a.Equals(b);
			Type equivalence = a.GetType().GetInterfaces().FirstOrDefault(x => x.IsGenericType &&
				x.GetGenericTypeDefinition() == typeof(IHasEquivalence<>) && x.GenericTypeArguments[0].IsInstanceOfType(b));
			if (equivalence != null)
				return (bool) equivalence.GetMethod("IsEquivalentTo").Invoke(a, new[] { b });
			if (a is IDictionary dictionaryA && b is IDictionary dictionaryB)
			{
				return dictionaryA.Count == dictionaryB.Count &&
					dictionaryA.Keys.Cast<object>().All(key => dictionaryB.Contains(key) && AreSame(dictionaryA[key], dictionaryB[key]));
			}
			if (a is IEnumerable sequenceA && b is IEnumerable sequenceB)
			{
				var listA = sequenceA.Cast<object>().ToList();
				var listB = sequenceB.Cast<object>().ToList();
				return listA.Count == listB.Count && listA.Zip(listB, AreSame).All(x => x);
			}
			return a.Equals(b);
		}
	}
}
