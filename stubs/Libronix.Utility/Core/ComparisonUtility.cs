// Stands in for Libronix.Utility.ComparisonUtility (outside utility library).
using System.Collections.Generic;

namespace Libronix.Utility
{
	public static class ComparisonUtility
	{
		public static T Min<T>(T first, T second) => Comparer<T>.Default.Compare(second, first) < 0 ? second : first;

		public static T Max<T>(T first, T second) => Comparer<T>.Default.Compare(second, first) > 0 ? second : first;
	}
}
