// Stands in for Libronix.Utility.ArrayUtility (outside utility library): array helpers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Libronix.Utility
{
	public static class ArrayUtility
	{
		/// <summary>
		/// True when both are null, or both have equal items in the same order.
		/// </summary>
		public static bool AreEqual<T>(T[] first, T[] second)
		{
			if (first == null || second == null)
				return first == null && second == null;
			return first.SequenceEqual(second, EqualityComparer<T>.Default);
		}

		public static T[] Concatenate<T>(params T[][] arrays) => arrays.SelectMany(x => x).ToArray();

		/// <summary>
		/// A read-only copy of the array.
		/// </summary>
		public static ReadOnlyCollection<T> CreateReadOnlyCollection<T>(this T[] array) => new ReadOnlyCollection<T>((T[]) array.Clone());
	}
}
