/*
 * Milestones are added one at a time into two lists in call order, and Build copies each list to
 * an array for a new MilestonesData. That constructor computes the distinct reference data types
 * and headword languages, so adding two references of data type A gives one entry in
 * ReferenceDataTypes.
 */
using System.Collections.Generic;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Collects milestones for a <see cref="MilestonesData"/>.
	/// </summary>
	public sealed class MilestonesDataBuilder
	{
		/// <summary>
		/// No checks are made here, and null sort keys are allowed because CompareKeys treats null
		/// as an empty key.
		/// </summary>
		public void AddReference(int offset, int length, string dataType, byte[] startSortKey, byte[] pastEndSortKey, bool isRange) =>
			m_references.Add(new MilestonesData.ReferenceMilestone { Offset = offset, Length = length, DataType = dataType, StartSortKey = startSortKey, PastEndSortKey = pastEndSortKey, IsRange = isRange });

		/// <summary>
		/// GetHeadwordRanges matches headwords by exact string equality, so pass text that is
		/// already folded.
		/// </summary>
		public void AddHeadword(int offset, int length, string language, string foldedHeadword) =>
			m_headwords.Add(new MilestonesData.HeadwordMilestone { Offset = offset, Length = length, Language = language, FoldedHeadword = foldedHeadword });

		/// <summary>
		/// The ToArray copies mean later adds do not change a MilestonesData that was already
		/// built, although the milestone objects themselves are shared.
		/// </summary>
		public MilestonesData Build() => new MilestonesData(m_references.ToArray(), m_headwords.ToArray());

		private readonly List<MilestonesData.ReferenceMilestone> m_references = new List<MilestonesData.ReferenceMilestone>();
		private readonly List<MilestonesData.HeadwordMilestone> m_headwords = new List<MilestonesData.HeadwordMilestone>();
	}
}
