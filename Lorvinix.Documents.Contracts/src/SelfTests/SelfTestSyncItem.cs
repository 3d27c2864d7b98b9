/*
 * Sync record for one self-test tied to a resource and a baggage path, holding title, access date,
 * progress percentages and answers keyed by number. The base SyncItem calls the Core overrides for
 * cloning, equivalence and validation, and the public Clone just casts the CloneCore result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lorvinix.Documents.Contracts.SelfTests
{
	public sealed class SelfTestSyncItem : SyncItem
	{
		public const string ServiceName = "SelfTests";

		/// <summary>
		/// Spacing between ranks; SelfTestsMigrationUtility multiplies it by a one-based position.
		/// </summary>
		public static readonly long DefaultRankGap = 1000000000;

		public SelfTestSyncItem()
		{
		}

		public static string CreateSyncId(string resourceId, string baggagePath)
		{
			// The id is resourceId, a slash, then baggagePath, passed through
			// CreateLegalIdFromText; a null part joins as an empty string.
			return SyncUtility.CreateLegalIdFromText(resourceId + "/" + baggagePath);
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("sortTitle", NullValueHandling = NullValueHandling.Ignore)]
		public string SortTitle { get; set; }

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[JsonProperty("baggagePath", NullValueHandling = NullValueHandling.Ignore)]
		public string BaggagePath { get; set; }

		/// <summary>
		/// Order -999 makes Json.NET write this ahead of properties without an explicit order.
		/// </summary>
		[JsonProperty("lastAccessed", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		[JsonConverter(typeof(IsoDateTimeConverter))]
		public DateTime? LastAccessed { get; set; }

		[JsonProperty("percentCompleted", NullValueHandling = NullValueHandling.Ignore)]
		public int? PercentCompleted { get; set; }

		[JsonProperty("percentCorrect", NullValueHandling = NullValueHandling.Ignore)]
		public int? PercentCorrect { get; set; }

		[JsonProperty("answers", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyDictionary<int, Answer> Answers { get; set; }

		public SelfTestSyncItem Clone()
		{
			return (SelfTestSyncItem) CloneCore();
		}

		protected override bool IsEquivalentToCore(SyncItem other)
		{
			var result = other as SelfTestSyncItem;

			// Every scalar field must match; answers are compared entry by entry, requiring equal
			// keys and Answer.IsEquivalentTo on the values.
			return result != null &&
				Title == result.Title &&
				SortTitle == result.SortTitle &&
				BaggagePath == result.BaggagePath &&
				ResourceId == result.ResourceId &&
				LastAccessed == result.LastAccessed &&
				PercentCompleted == result.PercentCompleted &&
				PercentCorrect == result.PercentCorrect &&

				// special equality for KeyValuePair neccesary because Answer is complicated
				result.Answers.AreEqual(Answers, new GenericEqualityComparer<KeyValuePair<int, Answer>>(
					(x, y) => (x.Key == y.Key) && (x.Value.IsEquivalentTo(y.Value))));
		}

		protected override SyncItem CloneCore()
		{
			return new SelfTestSyncItem(this);
		}

		protected override void ValidateCore()
		{
			// Checks run in this order and the first failure throws; ResourceId may be null but,
			// if present, must be a legal resource id.
			if (BaggagePath == null)
			{
				throw new SyncItemException("Self-Test id must consist of a not null baggagePath");
			}
						
			if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
			{
				throw new SyncItemException("Invalid resource id: '{0}' in Self-Test id".FormatInvariant(ResourceId));
			}

			if (Title == null)
			{
				throw new SyncItemException("Self-Test must have a title");
			}

			if (SortTitle == null)
			{
				throw new SyncItemException("Self-Test must have a sort  title");
			}

			if (LastAccessed == null)
			{
				throw new SyncItemException("Self-Test must have a date when it was last accessed");
			}

			// A null percentage passes, since the lifted comparison is false; only negative values
			// fail.
			if (PercentCompleted < 0)
			{
				throw new SyncItemException("Self-Test must have a percentage of how much was completed");
			}

			if (PercentCorrect < 0)
			{
				throw new SyncItemException("Self-Test must have a percentage of how much was correct");
			}

			if (Answers == null)
			{
				throw new SyncItemException("Self-Test must have an answers property");
			}

			// Each answer then runs its own Validate, so a non-positive choice in any entry fails
			// the whole item.
			Answers.ForEach(x => x.Value.Validate());
		}

		private SelfTestSyncItem(SelfTestSyncItem source)
			: base(source)
		{
			Title = source.Title;
			SortTitle = source.SortTitle;
			BaggagePath = source.BaggagePath;
			ResourceId = source.ResourceId;
			LastAccessed = source.LastAccessed;
			PercentCompleted = source.PercentCompleted;
			PercentCorrect = source.PercentCorrect;
			// Answers is copied by reference, so the clone and source share one dictionary.
			Answers = source.Answers;
		}
	}
}
