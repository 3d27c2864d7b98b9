using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Lorvinix.Documents.Contracts.HiddenResources
{
    /// <summary>
    /// Represents a hidden resource.
    /// </summary>
    /// <remarks>This type is immutable.</remarks>
    public sealed class HiddenResourceSyncItem : SyncItem
    {
        /// <summary>
        /// Gets or sets whether the resource is hidden.
        /// </summary>
        [JsonProperty("hidden", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(false)]
        public bool Hidden { get; set; }

        /// <summary>
        /// Gets or sets the original title of the resource.
        /// </summary>
        /// <remarks>Must be set if <see cref="Hidden"/> is <c>true</c>.</remarks>
        [JsonProperty("title", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(null)]
        public string Title { get; set; }

        /// <summary>
        /// The name to use when making requests of the service.
        /// </summary>
        public static string ServiceName = "HiddenResources";

        /// <summary>
        /// Initializes a new instance of the <see cref="HiddenResourceSyncItem"/> class.
        /// </summary>
        public HiddenResourceSyncItem() { }

        /// <summary>
        /// The base constructor copies the shared sync state, and only Hidden and Title are copied
        /// here.
        /// </summary>
        private HiddenResourceSyncItem(HiddenResourceSyncItem source)
            : base(source)
        {
            Hidden = source.Hidden;
            Title = source.Title;
        }

        /// <summary>
        /// Returns a new hidden resource item with the same property values as this item.
        /// </summary>
        /// <returns>A new hidden resource item with the same property values as this item.</returns>
        public new HiddenResourceSyncItem Clone()
        {
            return (HiddenResourceSyncItem) CloneCore();
        }

        /// <summary>
        /// Returns whether the argument is equivalent to this item.
        /// </summary>
        /// <param name="other">The other item to check for equivalence.</param>
        /// <returns><c>true</c> if the item is equivalent to this item; <c>false</c> otherwise.</returns>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            // Title is compared even when Hidden is false, so two unhidden items with different
            // titles are not equivalent.
            return other is HiddenResourceSyncItem otherItem &&
                otherItem.Hidden == Hidden &&
                otherItem.Title == Title;
        }

        /// <summary>
        /// Clones this item.
        /// </summary>
        /// <returns>The clone.</returns>
        protected override SyncItem CloneCore()
        {
            return new HiddenResourceSyncItem(this);
        }

        /// <summary>
        /// Validates this item.
        /// </summary>
        /// <exception cref="SyncItemException">The item is invalid.</exception>
        protected override void ValidateCore()
        {
            // The ID of this item is itself a resource ID rather than a GUID.
            if (!ResourceIdUtility.IsLegalId(Id))
                throw new SyncItemException("Hidden resource sync id must be a valid resource Id.");

            // A title is required only while the resource is hidden, and an empty title still
            // passes this check.
            if (Hidden && Title == null)
                throw new SyncItemException("Title must be set if resource is hidden.");
        }
    }
}
