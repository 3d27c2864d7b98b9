using Libronix.Utility;
using Lorvinix.Documents.Contracts.NotesDocs.V1;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    /// <summary>
    /// An object representing a range of text stored in a segment.
    /// </summary>
    public sealed class UniversalTextRangeDto : IHasEquivalence<UniversalTextRangeDto>
    {
        /// <summary>
        /// The unique ID for the text segment object representing
        /// the range of text.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// The hash of the content of the segment.
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// The zero-based offset of the text within the segment,
        /// counting Unicode scalar values.
        /// </summary>
        public int? Offset { get; set; }
        /// <summary>
        /// The number of Unicode scalar values within the text range.
        /// </summary>
        public int? Length { get; set; }

        /// <summary>
        /// Checks the object's state and throws if it's not OK.
        /// </summary>
        public void Validate()
        {
            // Null and negative checks run in this order so a missing value reports "must not be
            // null" rather than failing the comparison; a null int? compared with 0 is false and
            // would otherwise pass silently.
            if (Id == null)
                throw new SyncItemException("Id must not be null.");

            if (Version == null)
                throw new SyncItemException("Version must not be null.");

            if (Offset == null)
                throw new SyncItemException("Offset must not be null.");
            if (Offset < 0)
                throw new SyncItemException("Offset must not be negative.");

            if (Length == null)
                throw new SyncItemException("Length must not be null.");
            // Zero is accepted, so an empty range at any non-negative offset is valid; no upper
            // bound against the segment is checked here.
            if (Length < 0)
                throw new SyncItemException("Length must not be negative.");
        }

        /// <summary>
        /// Checks whether the given text range corresponds exactly to this object.
        /// </summary>
        public bool IsEquivalentTo(UniversalTextRangeDto other)
        {
            // All four fields must match, including Version, so the same range over changed
            // segment content is not equivalent.
            return other != null &&
                other.Id == Id &&
                other.Version == Version &&
                other.Offset == Offset &&
                other.Length == Length;
        }

        /// <summary>
        /// Every field is a string or nullable int, so a memberwise copy fully detaches the clone.
        /// </summary>
        public UniversalTextRangeDto Clone()
        {
            return new UniversalTextRangeDto
            {
                Id = Id,
                Version = Version,
                Offset = Offset,
                Length = Length,
            };
        }
    }
}
