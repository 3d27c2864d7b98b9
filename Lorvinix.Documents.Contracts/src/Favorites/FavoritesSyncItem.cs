using System;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Favorites
{
    /// <summary>
    /// An item that represents a favorites item to store in the Favorites repository.
    /// </summary>
    public sealed class FavoritesSyncItem : SyncItem
    {
        /// <summary>
        /// The name of the service that is associated with this sync item.
        /// </summary>
        public const string ServiceName = "Favorites";

        /// <summary>
        /// Initializes a new instance of the <see cref="FavoritesSyncItem"/> class.
        /// </summary>
        public FavoritesSyncItem() { }

        /// <summary>
        /// Gets or sets the folder containing this item, or null for the root folder.
        /// </summary>
        [JsonProperty("parentId", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? ParentId { get; set; }

        /// <summary>
        /// Gets or sets the rank of this item within its folder.
        /// </summary>
        [JsonProperty("rank", NullValueHandling = NullValueHandling.Ignore)]
        public long Rank { get; set; }

        /// <summary>
        /// Gets or sets the item's user-visible title.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <remarks>
        /// This can be null if this is a folder.
        /// </remarks>
        [JsonProperty("command", NullValueHandling = NullValueHandling.Ignore)]
        public string Command { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        /// <remarks>
        /// This can be null.
        /// </remarks>
        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public FavoritesSyncItem Clone()
        {
            return (FavoritesSyncItem)CloneCore();
        }

        /// <summary>Converts the id to a guid.</summary>
        /// <param name="id">The identifier.</param>
        /// <exception cref="SyncItemException">Thrown if id is not guid-based.</exception>
        public static Guid ConvertIdToGuid(string id)
        {
            var guid = TryConvertIdToGuid(id);
            if (guid == null)
                throw new SyncItemException("Sync ID must be a GUID in the default format.");
            return guid.Value;
        }

        /// <summary>
        /// Converts the id to GUID or returns <c>null</c> if not possible.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public static Guid? TryConvertIdToGuid(string id)
        {
            // We require the exact lowercase default format including dashes.
            Guid guid;
            // The round-trip check rejects upper case, braces or missing dashes, so only the exact
            // default lower-case dashed form is accepted.
            if (!GuidUtility.TryParse(id, out guid) || id != ConvertGuidToId(guid))
                return null;
            return guid;
        }

        /// <summary>Converts the guid to an ID.</summary>
        /// <param name="itemId">The item identifier.</param>
        public static string ConvertGuidToId(Guid itemId)
        {
            return itemId.ToString();
        }

        /// <summary>
        /// Implements <see cref="IMergeableChangeTracking{T}.MergeChanges"/>.
        /// </summary>
        public static FavoritesSyncItem MergeChanges(MergeTriple<FavoritesSyncItem> mergeTriple)
        {
            // Starts from the newer item so base-class fields come from it; the three-way merge
            // then overrides only the listed properties.
            var result = mergeTriple.Newer.Clone();
            result.Title = mergeTriple.MergeProperty(x => x.Title);
            // ParentId can be null.
            var parentAndRank = mergeTriple.MergeProperty(x => new { x.ParentId, x.Rank });
            result.ParentId = parentAndRank.ParentId;
            result.Rank = parentAndRank.Rank;
            // Command and ResourceId can be null.
            var commandAndResource = mergeTriple.MergeProperty(x => new { x.Command, x.ResourceId });
            result.Command = commandAndResource.Command;
            result.ResourceId = commandAndResource.ResourceId;
            return result;
        }

        /// <summary>
        /// Implements <see cref="IHasEquivalence{T}.IsEquivalentTo(T)" />.
        /// </summary>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            // Only user-editable fields are compared; base SyncItem fields are deliberately left
            // out.
            var otherItem = other as FavoritesSyncItem;
            // We need to be sure we don't save when only ServerRevision has changed.
            return otherItem != null && ParentId == otherItem.ParentId && Rank == otherItem.Rank &&
                Title == otherItem.Title && Command == otherItem.Command && ResourceId == otherItem.ResourceId;
        }

        /// <summary>
        /// Implements <see cref="IHasEquivalence{T}.Clone()" />.
        /// </summary>
        protected override SyncItem CloneCore()
        {
            return new FavoritesSyncItem(this);
        }

        /// <summary>
        /// Implements <see cref="IValidates.Validate" />.
        /// </summary>
        protected override void ValidateCore()
        {
            // Called for its exception: an Id not in exact GUID form is rejected.
            ConvertIdToGuid(Id);
            // Ranks must be positive; zero is reserved as invalid and is also the unset default.
            if (Rank <= 0)
                throw new SyncItemException("Rank must be greater than zero.");
            if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
                throw new SyncItemException(StringUtility.FormatInvariant("Invalid resource id: '{0}'", ResourceId));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FavoritesSyncItem"/> class by copying all properties from
        /// another instance.
        /// </summary>
        /// <param name="item"></param>
        private FavoritesSyncItem(FavoritesSyncItem item)
            : base(item)
        {
            ParentId = item.ParentId;
            Rank = item.Rank;
            Title = item.Title;
            Command = item.Command;
            ResourceId = item.ResourceId;
        }
    }
}
