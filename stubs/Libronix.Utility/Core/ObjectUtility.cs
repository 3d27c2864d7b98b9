// Stands in for Libronix.Utility.ObjectUtility (outside utility library): null-safe hashing and comparers.
using System;
using System.Collections.Generic;

namespace Libronix.Utility
{
	public static class ObjectUtility
	{
		/// <summary>
		/// The object's hash code, or 0 for null.
		/// </summary>
		public static int GetHashCode(object value) => value == null ? 0 : value.GetHashCode();

		public static IEqualityComparer<T> CreateEqualityComparer<T>(Func<T, T, bool> equals) => new GenericEqualityComparer<T>(equals);
	}
}
