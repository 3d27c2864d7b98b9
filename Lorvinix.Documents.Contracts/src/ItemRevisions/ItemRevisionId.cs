/*
 * Identifies one revision of an item by an item GUID and a revision GUID. The type serializes
 * through its own converter, and each GUID property carries a converter of its own. Two comparers
 * give two notions of equality: one matches the same item whatever its revision, and the other
 * matches the exact revision, as IsEquivalentTo does.
 */
using System;
using System.Collections.Generic;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    [JsonConverter(typeof(ItemRevisionIdJsonConverter))]
    public sealed class ItemRevisionId : IHasEquivalence<ItemRevisionId>
    {
        public ItemRevisionId()
        {
        }

        [JsonProperty("id", Required = Required.Always), JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        [JsonProperty("rev", Required = Required.Always), JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>
        /// Returns a new instance holding the same two GUIDs, built by the private copy
        /// constructor.
        /// </summary>
        public ItemRevisionId Clone()
        {
            return new ItemRevisionId(this);
        }

        public bool IsEquivalentTo(ItemRevisionId other)
        {
            return other != null && other.Id == Id && other.Revision == Revision;
        }
        
        /// <summary>
        /// Matches on Id alone, so two different revisions of the same item compare equal and hash
        /// alike.
        /// </summary>
        public static readonly IEqualityComparer<ItemRevisionId> IdentityComparer = new IdentityComparerImpl();
        /// <summary>
        /// Requires both Id and Revision to match, which agrees with IsEquivalentTo.
        /// </summary>
        public static readonly IEqualityComparer<ItemRevisionId> EquivalenceComparer = new EquivalenceComparerImpl();

        private sealed class IdentityComparerImpl : IEqualityComparer<ItemRevisionId>
        {
            public bool Equals(ItemRevisionId x, ItemRevisionId y)
            {
                // Two nulls count as equal, and a null never equals a non-null.
                return x != null ? y != null && x.Id == y.Id : y == null;
            }

            public int GetHashCode(ItemRevisionId obj)
            {
                return obj.Id.GetHashCode();
            }
        }

        private sealed class EquivalenceComparerImpl : IEqualityComparer<ItemRevisionId>
        {
            public bool Equals(ItemRevisionId x, ItemRevisionId y)
            {
                return x != null ? y != null && x.Id == y.Id && x.Revision == y.Revision : y == null;
            }

            public int GetHashCode(ItemRevisionId obj)
            {
                // The hash combines both GUIDs so that it stays consistent with Equals, which
                // checks both.
                return HashCodeUtility.CombineHashCodes(obj.Id.GetHashCode(), obj.Revision.GetHashCode());
            }
        }
        
        private ItemRevisionId(ItemRevisionId source)
        {
            this.Id = source.Id;
            this.Revision = source.Revision;
        }
    }
}
