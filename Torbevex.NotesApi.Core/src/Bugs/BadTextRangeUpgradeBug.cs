using System.Collections.Generic;

namespace Torbevex.NotesApi.Core.Bugs
{
	/// <summary>
	/// A fault of an earlier resource upgrade (2019-01-14) that left wrong text-range anchors in some resources; the
	/// database upgrade to version 22 queues the notes anchored in them for anchor regeneration.
	/// </summary>
	public static class BadTextRangeUpgradeBug
	{
		/// <summary>
		/// The resources that upgrade touched. None of the books this back end reads went through it, so the list is empty.
		/// </summary>
		public static IReadOnlyList<string> AffectedResourceIds20190114 { get; } = new string[0];
	}
}
