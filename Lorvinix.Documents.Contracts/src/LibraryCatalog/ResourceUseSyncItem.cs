/*
 * Sync item that records a resource use by date; setting the date also fills ModifiedDate when
 * that is still empty.
 */
using System;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.LibraryCatalog
{
    public sealed class ResourceUseSyncItem : SyncItem
    {
        public ResourceUseSyncItem()
        {
        }
        
        private DateTimeOffset? m_date;
        [JsonProperty("date")]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset? Date
        {
            get { return m_date; }
            // Only an empty ModifiedDate is filled, so a date set later never overwrites a
            // ModifiedDate that is already present.
            set
            {
                m_date = value;
                if (!ModifiedDate.HasValue)
                {
                    ModifiedDate = value;
                }
            }
        }

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            // Date is not compared, so any two instances of this type count as equivalent here.
            return other is ResourceUseSyncItem;
        }

        protected override SyncItem CloneCore()
        {
            return new ResourceUseSyncItem(this);
        }

        /// <summary>
        /// There are no item-specific checks, so any Id and any Date, null included, pass here.
        /// </summary>
        protected override void ValidateCore()
        {
        }
        private ResourceUseSyncItem(ResourceUseSyncItem other)
            : base(other)
        {
            this.Date = other.Date;
        }
    }
}
