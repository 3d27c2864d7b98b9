using System;
using System.Collections.Generic;
using System.Linq;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The reference and headword milestones of a stretch of a resource, as (offset, length) ranges in the resource.
	/// </summary>
	public sealed class MilestonesData
	{
		internal MilestonesData(IReadOnlyList<ReferenceMilestone> references, IReadOnlyList<HeadwordMilestone> headwords)
		{
			ReferenceMilestones = references;
			HeadwordMilestones = headwords;
			ReferenceDataTypes = references.Select(x => x.DataType).Distinct().ToList();
			HeadwordLanguages = headwords.Select(x => x.Language).Distinct().ToList();
		}

		public IReadOnlyList<ReferenceMilestone> ReferenceMilestones { get; }

		public IReadOnlyList<HeadwordMilestone> HeadwordMilestones { get; }

		public int ReferenceMilestoneCount => ReferenceMilestones.Count;

		public IReadOnlyList<string> ReferenceDataTypes { get; }

		public int HeadwordMilestoneCount => HeadwordMilestones.Count;

		public IReadOnlyList<string> HeadwordLanguages { get; }

		/// <summary>
		/// The ranges of the milestones of a data type whose references overlap [startSortKey, pastEndSortKey).
		/// </summary>
		public IEnumerable<(int Offset, int Length)> GetReferenceRanges(string dataType, byte[] startSortKey, byte[] pastEndSortKey) =>
			ReferenceMilestones.Where(x => x.DataType == dataType && CompareKeys(x.StartSortKey, pastEndSortKey) < 0 && CompareKeys(startSortKey, x.PastEndSortKey) < 0)
				.Select(x => (x.Offset, x.Length));

		/// <summary>
		/// The ranges of the headword milestones of a language with the given folded headword.
		/// </summary>
		public IEnumerable<(int Offset, int Length)> GetHeadwordRanges(string language, string foldedHeadword) =>
			HeadwordMilestones.Where(x => x.Language == language && x.FoldedHeadword == foldedHeadword).Select(x => (x.Offset, x.Length));

		public static int CompareKeys(byte[] first, byte[] second)
		{
			first ??= Array.Empty<byte>();
			second ??= Array.Empty<byte>();
			int count = Math.Min(first.Length, second.Length);
			for (int i = 0; i < count; i++)
			{
				if (first[i] != second[i])
					return first[i].CompareTo(second[i]);
			}
			return first.Length.CompareTo(second.Length);
		}

		public sealed class ReferenceMilestone
		{
			public int Offset { get; set; }

			public int Length { get; set; }

			public string DataType { get; set; }

			public byte[] StartSortKey { get; set; }

			public byte[] PastEndSortKey { get; set; }

			public bool IsRange { get; set; }
		}

		public sealed class HeadwordMilestone
		{
			public int Offset { get; set; }

			public int Length { get; set; }

			public string Language { get; set; }

			public string FoldedHeadword { get; set; }
		}
	}
}
