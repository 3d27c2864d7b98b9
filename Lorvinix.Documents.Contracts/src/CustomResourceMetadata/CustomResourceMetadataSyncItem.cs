using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.CustomResourceMetadata
{
    /// <summary>
    /// An item that represents a user-provided metadata to a resource.
    /// </summary>
    public sealed class CustomResourceMetadataSyncItem : SyncItem
    {
        /// <summary>
        /// The name of the service that is associated with this sync item.
        /// </summary>
        public const string ServiceName = "CustomResourceMetadata";

        /// <summary>
        /// Maximum number of characters permitted for <see cref="CustomSeries"/>.
        /// </summary>
        public const int MaxCustomSeriesLength = 1024;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomResourceMetadataSyncItem"/> class.
        /// </summary>
        public CustomResourceMetadataSyncItem() { }

        /// <summary>
        /// User rating for the resource, or null.
        /// </summary>
        [JsonProperty("rating", NullValueHandling = NullValueHandling.Ignore)]
        public int? Rating { get; set; }

        /// <summary>
        /// User-provided tags.
        /// </summary>
        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Tags { get; set; }

        /// <summary>
        /// A custom title for a resource to be shown to the user instead of the default title.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomTitle { get; set; }

        /// <summary>
        /// A custom abbreviation for a resource to be shown to the user instead of the default abbreviation.
        /// </summary>
        [JsonProperty("abbrev", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomAbbreviation { get; set; }

        /// <summary>
        /// A custom series for a resource to be shown to the user instead of the default series, up to <see cref="MaxCustomSeriesLength"/> characters.
        /// </summary>
        [JsonProperty("series", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomSeries { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public CustomResourceMetadataSyncItem Clone()
        {
            return (CustomResourceMetadataSyncItem)CloneCore();
        }

        /// <summary>
        /// Implements <see cref="IMergeableChangeTracking{T}.MergeChanges"/>.
        /// </summary>
        public static CustomResourceMetadataSyncItem MergeChanges(MergeTriple<CustomResourceMetadataSyncItem> mergeTriple)
        {
            CustomResourceMetadataSyncItem result = mergeTriple.Newer.Clone();
            // Each scalar property merges independently, so edits to different fields on each side
            // are both kept.
            result.Rating = mergeTriple.MergeProperty(x => x.Rating);
            result.CustomTitle = mergeTriple.MergeProperty(x => x.CustomTitle);
            result.CustomAbbreviation = mergeTriple.MergeProperty(x => x.CustomAbbreviation);
            result.CustomSeries = mergeTriple.MergeProperty(x => x.CustomSeries);

            // A tag of the original is kept only if both the newer and the older items still have it;
            // tags added in either the newer or the older item are included.

            var origTagSet = new HashSet<string>((mergeTriple.Original.Tags.EmptyIfNull()));
            var newTagSet = new HashSet<string>((mergeTriple.Newer.Tags.EmptyIfNull()));
            var oldTagSet = new HashSet<string>((mergeTriple.Older.Tags.EmptyIfNull()));

            var removedTags = new HashSet<string>();
            var newTags = new HashSet<string>();

            //
            // Tags that were removed from new or old get removed.
            //
            foreach (var tag in origTagSet)
            {
                // A tag removed on either side stays removed, even if the other side kept it.
                if (!newTagSet.Contains(tag) || !oldTagSet.Contains(tag))
                    removedTags.Add(tag);
            }

            //
            // Tags that were added to new get added once.
            //
            foreach (var tag in newTagSet)
            {
                if (!origTagSet.Contains(tag))
                    newTags.Add(tag);
            }

            //
            // Tags that were added to old get added once.
            //
            foreach (var tag in oldTagSet)
            {
                // A tag added on both sides appears once because newTags is a set.
                if (!origTagSet.Contains(tag))
                    newTags.Add(tag);
            }

            //
            // Merge all three sets together.
            //
            origTagSet.ExceptWith(removedTags);
            // Removal is applied before additions, so a tag in the original that one side dropped
            // and the other re-added is treated as removed unless it is absent from origTagSet.
            origTagSet.UnionWith(newTags);

            // Tags are stored sorted, so the merged order never depends on either side's order.
            result.Tags = origTagSet.Order().ToList().AsReadOnly();
            return result;
        }

        /// <summary>
        /// Implements <see cref="IHasEquivalence{T}.IsEquivalentTo(T)" />.
        /// </summary>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var otherItem = other as CustomResourceMetadataSyncItem;
            // We need to be sure we don't save when only ServerRevision has changed.
            return otherItem != null && otherItem.Rating == Rating &&
                otherItem.Tags.EmptyIfNull().Order().AreEqual(Tags.EmptyIfNull().Order()) &&
                otherItem.CustomTitle == CustomTitle && otherItem.CustomAbbreviation == CustomAbbreviation &&
                otherItem.CustomSeries == CustomSeries;
        }

        /// <summary>
        /// Implements <see cref="IHasEquivalence{T}.Clone()" />.
        /// </summary>
        protected override SyncItem CloneCore()
        {
            return new CustomResourceMetadataSyncItem(this);
        }

        /// <summary>
        /// Implements <see cref="IValidates.Validate" />.
        /// </summary>
        protected override void ValidateCore()
        {
            // The sync Id is the resource id itself, so each resource has at most one metadata
            // item.
            if (!ResourceIdUtility.IsLegalId(Id))
                throw new SyncItemException("Item Id \"" + Id + "\" is not a valid resource id.");
            // Rating is not range-checked here; only the series length is limited.
            if (CustomSeries != null && CustomSeries.Length > MaxCustomSeriesLength)
                throw new SyncItemException("CustomSeries must not exceed " + MaxCustomSeriesLength + " characters.");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomResourceMetadataSyncItem"/> class by copying all properties from
        /// another instance.
        /// </summary>
        /// <param name="source"></param>
        private CustomResourceMetadataSyncItem(CustomResourceMetadataSyncItem source)
            : base(source)
        {
            Rating = source.Rating;
            Tags = source.Tags;
            CustomTitle = source.CustomTitle;
            CustomAbbreviation = source.CustomAbbreviation;
            CustomSeries = source.CustomSeries;
        }
    }
}
