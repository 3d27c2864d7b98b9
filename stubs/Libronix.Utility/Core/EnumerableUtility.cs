// Stands in for Libronix.Utility.EnumerableUtility (outside utility library): sequence helpers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Libronix.Utility
{
	public static class EnumerableUtility
	{
		public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> sequence) => sequence ?? Enumerable.Empty<T>();

		public static bool IsNullOrEmpty<T>(this IEnumerable<T> sequence) => sequence == null || !sequence.Any();

		public static ReadOnlyCollection<T> NullIfEmpty<T>(this ReadOnlyCollection<T> collection) => collection == null || collection.Count == 0 ? null : collection;

		public static ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> sequence) => new ReadOnlyCollection<T>(sequence.ToList());

		public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> sequence) => sequence as IReadOnlyList<T> ?? sequence.ToList();

		public static HashSet<T> ToSet<T>(this IEnumerable<T> sequence) => new HashSet<T>(sequence);

		public static HashSet<T> ToSet<T>(this IEnumerable<T> sequence, IEqualityComparer<T> comparer) => new HashSet<T>(sequence, comparer);

		public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> sequence) where T : class => sequence.Where(x => x != null);

		public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> sequence) where T : struct => sequence.Where(x => x.HasValue).Select(x => x.Value);

		public static bool AreEqual<T>(this IEnumerable<T> first, IEnumerable<T> second) => AreEqual(first, second, null);

		/// <summary>
		/// True when both are null, or both have equal items in the same order.
		/// </summary>
		public static bool AreEqual<T>(this IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T> comparer)
		{
			if (first == null || second == null)
				return first == null && second == null;
			return first.SequenceEqual(second, comparer ?? EqualityComparer<T>.Default);
		}

		public static bool CountIsAtLeast<T>(this IEnumerable<T> sequence, int count) => sequence.Take(count).Count() == count;

		public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
		{
			foreach (var item in sequence)
				action(item);
		}

		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			foreach (var item in items)
				collection.Add(item);
		}

		/// <summary>
		/// Splits the sequence into consecutive batches of at most <paramref name="batchSize"/> items.
		/// </summary>
		public static IEnumerable<ReadOnlyCollection<T>> EnumerateBatches<T>(this IEnumerable<T> sequence, int batchSize)
		{
			if (batchSize < 1)
				throw new ArgumentOutOfRangeException(nameof(batchSize));
			var batch = new List<T>(batchSize);
			foreach (var item in sequence)
			{
				batch.Add(item);
				if (batch.Count == batchSize)
				{
					yield return batch.AsReadOnly();
					batch = new List<T>(batchSize);
				}
			}
			if (batch.Count != 0)
				yield return batch.AsReadOnly();
		}

		/// <summary>
		/// Groups runs of consecutive items that have equal keys.
		/// </summary>
		public static IEnumerable<IGrouping<TKey, T>> GroupConsecutiveBy<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector)
		{
			var comparer = EqualityComparer<TKey>.Default;
			Grouping<TKey, T> group = null;
			foreach (var item in sequence)
			{
				var key = keySelector(item);
				if (group != null && !comparer.Equals(group.Key, key))
				{
					yield return group;
					group = null;
				}
				group ??= new Grouping<TKey, T>(key);
				group.Items.Add(item);
			}
			if (group != null)
				yield return group;
		}

		/// <summary>
		/// Inclusive range of integers from <paramref name="start"/> to <paramref name="end"/>.
		/// </summary>
		public static IEnumerable<int> RangeTo(this int start, int end) => start > end ? Enumerable.Empty<int>() : Enumerable.Range(start, end - start + 1);

		sealed class Grouping<TKey, T> : IGrouping<TKey, T>
		{
			public Grouping(TKey key)
			{
				Key = key;
			}

			public TKey Key { get; }

			public List<T> Items { get; } = new List<T>();

			public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
		}
	}
}
