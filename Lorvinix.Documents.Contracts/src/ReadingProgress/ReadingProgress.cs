/*
 * Records which stretches of a resource (identified by resource ID and version) a user has read,
 * as half-open [start, end) ranges with positions from 0 to 1,000,000. The sync item's Id must
 * equal "resourceId/resourceVersion" cut to 100 characters, and ValidateCore checks that before
 * validating each range. ConsolidateRanges merges overlapping or touching ranges by marking
 * covered positions in a bool array and scanning it for runs. IsRangesOptimal compares the sorted
 * ranges with that merged result.
 */
using Libronix.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.ReadingProgress
{
	public sealed class ReadingProgressRange : IHasEquivalence<ReadingProgressRange>
	{
		[JsonProperty("start", NullValueHandling = NullValueHandling.Ignore)]
		public int StartPosition { get; set; }

		[JsonProperty("end", NullValueHandling = NullValueHandling.Ignore)]
		public int EndPosition { get; set; }

		public bool IsEquivalentTo(ReadingProgressRange value)
		{
			// value must be non-null because it is dereferenced without a check.
			return value.StartPosition == StartPosition && value.EndPosition == EndPosition;
		}

		public ReadingProgressRange Clone()
		{
			return new ReadingProgressRange()
			{
				StartPosition = this.StartPosition,
				EndPosition = this.EndPosition
			};
		}

		public void Validate()
		{
			// Both positions must lie in 0..c_maxPosition inclusive, with End >= Start. Equal
			// values are allowed and describe an empty range.
			if (StartPosition < 0 || StartPosition > c_maxPosition)
				throw new SyncItemException("Start position is out of bounds");
			if (EndPosition < 0 || EndPosition > c_maxPosition)
				throw new SyncItemException("End position is out of bounds");
			if (EndPosition < StartPosition)
				throw new SyncItemException("End position is before start position");
		}

		/// <summary>
		/// This is the upper bound for positions. ConsolidateRanges sizes its flag array as this
		/// value plus one.
		/// </summary>
		public const int c_maxPosition = 1000000;
	}

	public sealed class ReadingProgressSyncItem : SyncItem
	{
		public ReadingProgressSyncItem()
		{
		}

		[JsonProperty("resource", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[JsonProperty("version", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceVersion { get; set; }

		[JsonProperty("ranges", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ReadingProgressRange> Ranges { get; set; }

		public ReadingProgressSyncItem Clone()
		{
			return (ReadingProgressSyncItem)CloneCore();
		}

		public void ConsolidateRanges()
		{
			// Ranges must be non-null. The result comes out sorted by start because the scan runs
			// left to right.
			Ranges = ConsolidateRanges(Ranges).ToReadOnlyCollection();
		}

		public IsRangesOptimalResult IsRangesOptimal()
		{
			// Sorting first means the input order does not count against optimality. For example,
			// [(5,10),(0,3)] sorts to [(0,3),(5,10)], which merging leaves unchanged, so it is
			// optimal. [(0,3),(3,6)] merges to [(0,6)], so it is not.
			var orderedRanges = Ranges.OrderBy(x => x.StartPosition);
			var consolidatedRanges = ConsolidateRanges(orderedRanges);
			return new IsRangesOptimalResult()
			{
				IsOptimal = orderedRanges.AreEqual(consolidatedRanges, Equivalence.GetEqualityComparer<ReadingProgressRange>()),
				OptimalRanges = consolidatedRanges.ToReadOnlyCollection()
			};
		}

		public static List<ReadingProgressRange> ConsolidateRanges(IEnumerable<ReadingProgressRange> ranges)
		{
			// About a million flags are allocated on every call, whatever the input size. Ranges
			// are expected to have passed Validate, because a negative start would index outside
			// the array.
			var flags = new bool[ReadingProgressRange.c_maxPosition + 1];
			foreach (var range in ranges)
				for (int position = range.StartPosition; position < range.EndPosition; position++)
					flags[position] = true;

			var consolidatedRanges = new List<ReadingProgressRange>();
			int currentStartPosition = 0;
			bool inRange = false;
			// A run closes at the first unset flag. Validated ranges never set the last slot
			// (index c_maxPosition), so a run reaching the end still closes. Example: (2,5) and
			// (4,8) set flags 2..7 and yield (2,8).
			for (int position = 0; position < flags.Length; position++)
			{
				if (flags[position] && !inRange)
				{
					currentStartPosition = position;
					inRange = true;
				}
				if (!flags[position] && inRange)
				{
					consolidatedRanges.Add(new ReadingProgressRange() { StartPosition = currentStartPosition, EndPosition = position });
					inRange = false;
				}
			}

			return consolidatedRanges;
		}

		public static string ConvertResourceVersionPairStringsToSyncId(string resourceId, string resourceVersion)
		{
			// Example: resource "abc" with version "1.0" gives the Id "abc/1.0".
			return StringUtility.FormatInvariant("{0}/{1}", resourceId, resourceVersion).Truncate(100);
		}

		public static ResourceVersionPair ConvertSyncIdToResourceVersionPair(string syncId)
		{
			// Exactly one '/' is required, so an Id whose resource or version contains '/' is
			// rejected.
			var segments = syncId.Split('/');
			if (segments.Length != 2)
				throw new ArgumentException("Invalid sync ID");
			return new ResourceVersionPair()
			{
				Resource = segments[0],
				Version = segments[1],
			};
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			// The direct cast throws if other is a different SyncItem type. Ranges are compared in
			// order using IsEquivalentTo.
			var value = (ReadingProgressSyncItem)other;
			return ResourceId == value.ResourceId && ResourceVersion == value.ResourceVersion &&
				value.Ranges.AreEqual(Ranges, new GenericEqualityComparer<ReadingProgressRange>((x, y) => x.IsEquivalentTo(y)));
		}

		protected override SyncItem CloneCore()
		{
			return new ReadingProgressSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// The Id check runs before the null checks. It compares the recomputed Id with the
			// base Id.
			if (ConvertResourceVersionPairStringsToSyncId(ResourceId, ResourceVersion) != Id)
				throw new SyncItemException("Id does not match both resource ID and resource version.");
			if (ResourceId == null)
				throw new SyncItemException("Resource id must not be null.");
			if (!ResourceIdUtility.IsLegalId(ResourceId))
				throw new SyncItemException("Resource Id is not valid");
			if (ResourceVersion == null)
				throw new SyncItemException("Resource version must not be null.");
			if (Ranges == null)
				throw new SyncItemException("Ranges must not be null.");
			// Ranges are each validated but are not required to be sorted or merged.
			Ranges.ForEach(range => range.Validate());
		}

		private ReadingProgressSyncItem(ReadingProgressSyncItem item)
			: base(item)
		{
			this.ResourceId = item.ResourceId;
			this.ResourceVersion = item.ResourceVersion;
			// The Ranges collection is shared with the source, not copied.
			this.Ranges = item.Ranges;
		}

		public const string ServiceName = "ReadingProgress";

		/// <summary>
		/// IsOptimal is true when the sorted ranges already equal their merged form. OptimalRanges
		/// holds that merged list.
		/// </summary>
		public class IsRangesOptimalResult
		{
			public bool IsOptimal { get; set; }
			public ReadOnlyCollection<ReadingProgressRange> OptimalRanges { get; set; }
		}

		public class ResourceVersionPair
		{
			public string Resource { get; set; }
			public string Version { get; set; }
		}
	}
}
