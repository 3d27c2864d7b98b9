// Stands in for Libronix.Utility.ComparableImpl (outside utility library): IComparable.CompareTo(object) in terms of IComparable<T>.
using System;

namespace Libronix.Utility
{
	public static class ComparableImpl
	{
		/// <summary>
		/// Null sorts first; an object of another type throws <see cref="ArgumentException"/>.
		/// </summary>
		public static int CompareToObject<T>(this T self, object other) where T : IComparable<T>
		{
			if (other == null)
				return 1;
			if (other is T otherT)
				return self.CompareTo(otherT);
			throw new ArgumentException("Object must be of type " + typeof(T).Name + ".", nameof(other));
		}
	}
}
