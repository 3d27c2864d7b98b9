// Stands in for Libronix.Utility.Equivalence (outside utility library): comparing IHasEquivalence values.
using System.Collections.Generic;
using System.Linq;

namespace Libronix.Utility
{
	public static class Equivalence
	{
		/// <summary>
		/// True when both are null, or the first is equivalent to the second.
		/// </summary>
		public static bool AreEquivalent<T>(T first, T second) where T : IHasEquivalence<T>
		{
			if (first == null || second == null)
				return first == null && second == null;
			return first.IsEquivalentTo(second);
		}

		public static bool AreSequencesEquivalent<T>(this IEnumerable<T> first, IEnumerable<T> second) where T : IHasEquivalence<T>
		{
			if (first == null || second == null)
				return first == null && second == null;
			return first.SequenceEqual(second, GetEqualityComparer<T>());
		}

		public static bool SequenceEquivalent<T>(IEnumerable<T> first, IEnumerable<T> second) where T : IHasEquivalence<T> => AreSequencesEquivalent(first, second);

		public static IEqualityComparer<T> GetEqualityComparer<T>() where T : IHasEquivalence<T> => new GenericEqualityComparer<T>(AreEquivalent);
	}
}
