/*
 * Holds a heading item as synced from the server. On construction it checks that the ID is of
 * heading kind and that the title is non-null and at most MaxTitleLength characters long. Only the
 * title counts for content equivalence, and only the title goes through MergeProperty in a
 * three-way merge. Template token, template version and external ID are carried over whole, either
 * from the newer item in a merge or from another heading through CloneWithReadOnlyProperties.
 */
using System;
using Libronix.Utility;
using Lorvinix.Sync.V3;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Syncs an individual Heading item.
	/// </summary>
	/// <remarks>This item is read-only; clients should create and update Heading items through the heading web service.</remarks>
	public sealed class HeadingSyncItem : GuidedLearningSyncItem
	{
		public static readonly int MaxTitleLength = 500;

		public HeadingSyncItem(SyncId syncId, bool isDeleted, long? version, int? epoch, DateTimeOffset modifiedDate, string extraPropertiesJson, string templateToken, string templateVersion, Guid? externalId, string title)
			: base(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson)
		{
			if (syncId.Kind != SyncItemKind.Heading)
				throw new ArgumentException("syncId must be a heading sync ID.", nameof(syncId));
			if (title is null)
				throw new ArgumentNullException(nameof(title));
			// A title of exactly 500 characters passes; one of 501 characters throws.
			if (title.Length > MaxTitleLength)
				throw new ArgumentException($"Title must not be longer than {MaxTitleLength} characters.", nameof(title));

			TemplateToken = templateToken;
			TemplateVersion = templateVersion;
			ExternalId = externalId;
			Title = title;
		}

		public string Title { get; }
		public string TemplateToken { get; }
		public string TemplateVersion { get; }
		public Guid? ExternalId { get; }

		protected override bool IsContentEquivalentToCore(SyncItem other)
		{
			// Template token, template version and external ID are ignored here, so two headings
			// that differ only in those fields count as equivalent.
			return other is HeadingSyncItem heading && heading.Title == Title;
		}

		public static HeadingSyncItem TryMergeItems(HeadingSyncItem newerItem, HeadingSyncItem olderItem, HeadingSyncItem originalItem)
		{
			var triple = new MergeTriple<HeadingSyncItem> { Newer = newerItem, Older = olderItem, Original = originalItem };

			// Every field except Title, including IsDeleted and Version, is taken unchanged from
			// the newer item.
			return new HeadingSyncItem(
				triple.Newer.SyncId,
				triple.Newer.IsDeleted,
				triple.Newer.Version,
				triple.Newer.Epoch,
				triple.Newer.ModifiedDate,
				triple.Newer.ExtraPropertiesJson,
				triple.Newer.TemplateToken,
				triple.Newer.TemplateVersion,
				triple.Newer.ExternalId,
				triple.MergeProperty(x => x.Title));
		}

		public override GuidedLearningSyncItem CloneWithVerionAndEpoch(long version, int epoch) => new
			HeadingSyncItem(SyncId, IsDeleted, version, epoch, ModifiedDate, ExtraPropertiesJson, TemplateToken, TemplateVersion, ExternalId, Title);

		public override GuidedLearningSyncItem CloneWithReadOnlyProperties(SyncItem item)
		{
			// Keeps this item's sync state and Title but takes the other heading's template token,
			// template version and external ID. Any other item type throws.
			if (item is not HeadingSyncItem heading)
				throw new ArgumentException("Must be of type HeadingSyncItem", nameof(item));

			return new HeadingSyncItem(
				SyncId,
				IsDeleted,
				Version,
				Epoch,
				ModifiedDate,
				ExtraPropertiesJson,
				heading.TemplateToken,
				heading.TemplateVersion,
				heading.ExternalId,
				Title);
		}
	}
}
