// Stands in for Libronix.Utility.ListUtility (outside utility library): list helpers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Libronix.Utility
{
	public static class ListUtility
	{
		public static ReadOnlyCollection<T> CreateReadOnlyCollection<T>(params T[] items) => new ReadOnlyCollection<T>((T[]) items.Clone());

		/// <summary>
		/// Searches a list sorted by key. <paramref name="index"/> receives the first index whose item is not less
		/// than the key (the list's count when there is none); the result is the number of items equal to the key.
		/// </summary>
		public static int BinarySearchForKey<TItem, TKey>(IReadOnlyList<TItem> list, TKey key, Func<TItem, TKey, int> compare, out int index)
		{
			int low = 0;
			int high = list.Count;
			while (low < high)
			{
				int middle = low + (high - low) / 2;
				if (compare(list[middle], key) < 0)
					low = middle + 1;
				else
					high = middle;
			}
			index = low;

			int end = low;
			high = list.Count;
			while (end < high)
			{
				int middle = end + (high - end) / 2;
				if (compare(list[middle], key) <= 0)
					end = middle + 1;
				else
					high = middle;
			}
			return end - low;
		}
	}
}
