using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Turns anchored notes into markups on a range of a resource.
	/// </summary>
	public static class NotesMarkupUtility
	{
		/// <summary>
		/// For each note (a group of its anchor records), the resource ranges its records map to that overlap the requested
		/// range, clipped to it and flagged when they start before or end after it; each range once per note, in resource
		/// order. With a threshold above 1 the notes are processed on that many threads.
		/// </summary>
		public static IEnumerable<(int Offset, int Length, TNote Note, bool StartsBefore, bool EndsAfter)> GenerateMarkup<TNote, TRecord>(
			IReadOnlyList<IGrouping<long, (TNote Note, TRecord Record)>> notes, (int Offset, int Length) range,
			Func<TRecord, IEnumerable<(int Offset, int Length)>> getRanges, CancellationToken cancellationToken, int referenceCountThreshold = 1)
		{
			long rangeEnd = (long) range.Offset + range.Length;

			List<(int Offset, int Length, TNote Note, bool StartsBefore, bool EndsAfter, long NoteId)> GenerateForNote(IGrouping<long, (TNote Note, TRecord Record)> group)
			{
				cancellationToken.ThrowIfCancellationRequested();
				var note = group.First().Note;
				return group.SelectMany(x => getRanges(x.Record) ?? Enumerable.Empty<(int Offset, int Length)>())
					.Distinct()
					.Where(x => x.Offset < rangeEnd && (long) x.Offset + x.Length > range.Offset)
					.Select(x =>
					{
						bool startsBefore = x.Offset < range.Offset;
						bool endsAfter = (long) x.Offset + x.Length > rangeEnd;
						int offset = startsBefore ? range.Offset : x.Offset;
						int length = (int) ((endsAfter ? rangeEnd : (long) x.Offset + x.Length) - offset);
						return (offset, length, note, startsBefore, endsAfter, group.Key);
					})
					.ToList();
			}

			var perNote = referenceCountThreshold > 1 ?
				notes.AsParallel().AsOrdered().WithDegreeOfParallelism(Math.Min(referenceCountThreshold, 64)).WithCancellation(cancellationToken).Select(GenerateForNote).ToList() :
				notes.Select(GenerateForNote).ToList();

			return perNote.SelectMany(x => x)
				.OrderBy(x => x.Offset).ThenBy(x => x.NoteId)
				.Select(x => (x.Offset, x.Length, x.Note, x.StartsBefore, x.EndsAfter))
				.ToList();
		}
	}
}
