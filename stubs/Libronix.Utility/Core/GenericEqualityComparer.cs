// Stands in for Libronix.Utility.GenericEqualityComparer<T> (outside utility library): an equality comparer from delegates.
using System;
using System.Collections.Generic;

namespace Libronix.Utility
{
	/// <summary>
	/// Compares with a delegate; nulls equal only nulls. Without a hash delegate every value hashes alike,
	/// so the comparer stays correct whatever the equality delegate considers equal.
	/// </summary>
	public sealed class GenericEqualityComparer<T> : IEqualityComparer<T>
	{
		public GenericEqualityComparer(Func<T, T, bool> equals)
			: this(equals, null)
		{
		}

		public GenericEqualityComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
		{
			m_equals = equals ?? throw new ArgumentNullException(nameof(equals));
			m_getHashCode = getHashCode;
		}

		public bool Equals(T x, T y)
		{
			if (x == null || y == null)
				return x == null && y == null;
			return m_equals(x, y);
		}

		public int GetHashCode(T obj) => obj == null || m_getHashCode == null ? 0 : m_getHashCode(obj);

		readonly Func<T, T, bool> m_equals;
		readonly Func<T, int> m_getHashCode;
	}
}
