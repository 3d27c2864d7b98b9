using System.Collections.Generic;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Libronix.Utility.Converters;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    /// <summary>
    /// Represents a cross-reference to a specific revision of a notes item.
    /// </summary>
    [JsonConverter(typeof(NotesItemRevisionIdJsonConverter))]
    public sealed class NotesItemRevisionId : IHasEquivalence<NotesItemRevisionId>
    {
        #region public fields

        /// <summary>
        /// An instance of <see cref="IdentityComparerImpl"/> that compares only by ID.
        /// </summary>
        public static readonly IEqualityComparer<NotesItemRevisionId> IdentityComparer = new IdentityComparerImpl();

        /// <summary>
        /// An instance of <see cref="EquivalenceComparerImpl"/> that compares all fields (including revision).
        /// </summary>
        public static readonly IEqualityComparer<NotesItemRevisionId> EquivalenceComparer = new EquivalenceComparerImpl();

        #endregion

        #region public constructor

        /// <summary>
        /// Creates an empty cross-reference.
        /// </summary>
        public NotesItemRevisionId()
        {
        }

        #endregion

        #region IdentityComparerImpl class

        /// <summary>
        /// Compares only ID fields for equality.
        /// </summary>
        private sealed class IdentityComparerImpl : IEqualityComparer<NotesItemRevisionId>
        {
            public bool Equals(NotesItemRevisionId x, NotesItemRevisionId y)
            {
                // Two nulls are equal, and null never equals a non-null reference. The revision is
                // ignored, so two revisions of the same item match.
                return ReferenceEquals(x, null) ? ReferenceEquals(y, null) : !ReferenceEquals(y, null) && x.Id == y.Id;
            }

            public int GetHashCode(NotesItemRevisionId obj)
            {
                // The hash uses only Id, which agrees with Equals. Like the other comparer, it
                // throws if obj is null.
                return obj.Id.GetHashCode();
            }
        }

        #endregion

        #region EquivalenceComparerImpl class

        /// <summary>
        /// Compares all fields for equality.
        /// </summary>
        private sealed class EquivalenceComparerImpl : IEqualityComparer<NotesItemRevisionId>
        {
            public bool Equals(NotesItemRevisionId x, NotesItemRevisionId y)
            {
                // The HasV3Data hint is left out, so this comparer is looser than IsEquivalentTo,
                // which also compares that flag.
                return ReferenceEquals(x, null) ? ReferenceEquals(y, null) : !ReferenceEquals(y, null) && x.Id == y.Id && x.Revision == y.Revision;
            }

            public int GetHashCode(NotesItemRevisionId obj)
            {
                // Both Id and Revision go into the hash, matching the fields that Equals compares.
                return HashCodeUtility.CombineHashCodes(obj.Id.GetHashCode(), obj.Revision.GetHashCode());
            }
        }

        #endregion

        #region public methods

        #region Clone method

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>The copy.</returns>
        public NotesItemRevisionId Clone()
        {
            return new NotesItemRevisionId(this);
        }
        #endregion

        #region IsEquivalentTo method

        /// <summary>
        /// Determines whether this object is equivalent to another object, in the "functionally identical" sense.
        /// An object is equivalent if it differs only in runtime data or transient values such as sync download times.
        /// </summary>
        /// <param name="other">Another object to compare in the "functionally identical" sense.</param>
        /// <returns><c>true</c> iff the objects are equivalent.</returns>
        public bool IsEquivalentTo(NotesItemRevisionId other)
        {
            // Unlike EquivalenceComparer, this also requires matching HasV3Data, even though that
            // flag is never serialized.
            return other != null && other.Id == this.Id && other.Revision == this.Revision && other.HasV3Data == this.HasV3Data;
        }

        #endregion

        #endregion

        #region private methods

        #region constructor

        private NotesItemRevisionId(NotesItemRevisionId source)
        {
            // All three fields are value types, so field-by-field assignment gives a full
            // independent copy.
            Id = source.Id;
            Revision = source.Revision;
            HasV3Data = source.HasV3Data;
        }

        #endregion

        #endregion

        #region properties

        #region Id property

        /// <summary>
        /// Item ID.
        /// </summary>
        [JsonProperty("id", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        #endregion

        #region Revision property

        /// <summary>
        /// Item revision ID.
        /// </summary>
        [JsonProperty("rev", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        #endregion

        #region HasV3Data property

        /// <summary>
        /// If <c>true</c>, item data has V3 stuff in it (see <see cref="NotesItemRevisionDataUtility.HasV3Data"/>).  If <c>false</c>,
        /// it's known not to.  This is only a clue and is basically optimization for clients -- it's
        /// always OK to ignore this clue.  The server validates submit requests accordingly.
        /// </summary>
        [JsonIgnore]
        public bool HasV3Data { get; set; }

        #endregion

        #endregion
    }
}
