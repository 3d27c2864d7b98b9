/*
 * Describes one reading within a session: an optional resource id plus one way of locating the
 * text. Validate enforces that exactly one locator kind is used. That kind is a Reference alone, a
 * TextRange alone, a ContentsEntry with an optional ContentsEntryEnd, or a DisplayArticle with an
 * optional DisplayArticleEnd. Equality and equivalence both compare all seven strings, and Clone
 * copies them one by one.
 */
using System;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	public sealed class ReadingPlanSessionReading : IHasEquivalence<ReadingPlanSessionReading>, IEquatable<ReadingPlanSessionReading>
	{
		public ReadingPlanSessionReading()
		{
		}

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[JsonProperty("reference", NullValueHandling = NullValueHandling.Ignore)]
		public string Reference { get; set; }

		[JsonProperty("textRange", NullValueHandling = NullValueHandling.Ignore)]
		public string TextRange { get; set; }

		[JsonProperty("contentsEntry", NullValueHandling = NullValueHandling.Ignore)]
		public string ContentsEntry { get; set; }

		[JsonProperty("contentsEntryEnd", NullValueHandling = NullValueHandling.Ignore)]
		public string ContentsEntryEnd { get; set; }

		[JsonProperty("displayArticle", NullValueHandling = NullValueHandling.Ignore)]
		public string DisplayArticle { get; set; }

		[JsonProperty("displayArticleEnd", NullValueHandling = NullValueHandling.Ignore)]
		public string DisplayArticleEnd { get; set; }

		public ReadingPlanSessionReading Clone()
		{
			return new ReadingPlanSessionReading(this);
		}

		public bool IsEquivalentTo(ReadingPlanSessionReading other)
		{
			return other != null
				   && other.ResourceId == ResourceId
				   && other.Reference == Reference
				   && other.TextRange == TextRange
				   && other.ContentsEntry == ContentsEntry
				   && other.ContentsEntryEnd == ContentsEntryEnd
				   && other.DisplayArticle == DisplayArticle
				   && other.DisplayArticleEnd == DisplayArticleEnd;
		}

		/// <summary>
		/// Equals forwards to IsEquivalentTo, so a reading compared through IEquatable matches on
		/// all seven fields.
		/// </summary>
		public bool Equals(ReadingPlanSessionReading other)
		{
			return IsEquivalentTo(other);
		}

		public void Validate()
		{
			// A Reference must stand alone; any other locator field alongside it throws.
			// ResourceId is never part of these checks.
			if (Reference != null)
			{
				if (TextRange != null
					|| ContentsEntry != null
					|| ContentsEntryEnd != null
					|| DisplayArticle != null
					|| DisplayArticleEnd != null
				)
				{
					throw new SyncItemException("Ambiguous reading plan session reading: Reference reading contains extraneous information.");
				}
			}
			// A TextRange also stands alone. The Reference case was already rejected above, so in
			// practice this catches the contents and article fields.
			if (TextRange != null)
			{
				if (Reference != null
				    || ContentsEntry != null
				    || ContentsEntryEnd != null
				    || DisplayArticle != null
				    || DisplayArticleEnd != null
				)
				{
					throw new SyncItemException("Ambiguous reading plan session reading: Text range reading contains extraneous information.");
				}
			}
			// A ContentsEntry may be paired only with ContentsEntryEnd, which is why that field is
			// missing from this list.
			if (ContentsEntry != null)
			{
				if (Reference != null
					|| TextRange != null
					|| DisplayArticle != null
					|| DisplayArticleEnd != null)
				{
					throw new SyncItemException("Ambiguous reading plan session reading: Contents entry reading contains extraneous information.");
				}
			}
			// An end without its start fails here, before the final "no information" check. For
			// example, only ContentsEntryEnd set throws "without beginning".
			if (ContentsEntryEnd != null)
			{
				if (ContentsEntry == null)
				{
					throw new SyncItemException("Cannot have Contents entry end without beginning.");
				}
			}
			// A DisplayArticle may be paired only with DisplayArticleEnd, the same as the
			// contents-entry pair.
			if (DisplayArticle != null)
			{
				if (Reference != null
					|| TextRange != null
					|| ContentsEntry != null
					|| ContentsEntryEnd != null)
				{
					throw new SyncItemException("Ambiguous reading plan session reading: Display article reading contains extraneous information.");
				}
			}
			if (DisplayArticleEnd != null)
			{
				if (DisplayArticle == null)
				{
					throw new SyncItemException("Cannot have Display article end without beginning.");
				}
			}
			// A reading with only ResourceId set, or with nothing set, reaches this check and
			// throws.
			if (Reference == null
				&& TextRange == null
				&& ContentsEntry == null
				&& ContentsEntryEnd == null
				&& DisplayArticle == null
				&& DisplayArticleEnd == null)
			{
				throw new SyncItemException("Reading plan session reading has no reading information.");
			}
		}

		private ReadingPlanSessionReading(ReadingPlanSessionReading source)
		{
			ResourceId = source.ResourceId;
			Reference = source.Reference;
			TextRange = source.TextRange;
			ContentsEntry = source.ContentsEntry;
			ContentsEntryEnd = source.ContentsEntryEnd;
			DisplayArticle = source.DisplayArticle;
			DisplayArticleEnd = source.DisplayArticleEnd;
		}
	}
}
