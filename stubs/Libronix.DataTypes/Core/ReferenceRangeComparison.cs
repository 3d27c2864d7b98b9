// Stands in for Libronix.DataTypes (outside library): the result of comparing the spans of two references.
namespace Libronix.DataTypes.Core
{
	/// <summary>
	/// How the span of one reference stands to another's. Equal spans are also subset and superset.
	/// </summary>
	public readonly struct ReferenceRangeComparison
	{
		public ReferenceRangeComparison(bool isSubset, bool isSuperset)
		{
			IsSubset = isSubset;
			IsSuperset = isSuperset;
		}

		public bool IsEqual => IsSubset && IsSuperset;

		/// <summary>
		/// The first reference lies within the second.
		/// </summary>
		public bool IsSubset { get; }

		/// <summary>
		/// The first reference contains the second.
		/// </summary>
		public bool IsSuperset { get; }
	}
}
