// Stands in for Libronix.Utility.CollectionUtility (outside utility library): collection helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Libronix.Utility
{
	public static class CollectionUtility
	{
		/// <summary>
		/// Removes every item that matches the predicate; returns how many were removed.
		/// </summary>
		public static int RemoveWhere<T>(this ICollection<T> collection, Func<T, bool> predicate)
		{
			var toRemove = collection.Where(predicate).ToList();
			foreach (var item in toRemove)
				collection.Remove(item);
			return toRemove.Count;
		}
	}
}
