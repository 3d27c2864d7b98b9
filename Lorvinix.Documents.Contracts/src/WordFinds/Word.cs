/*
 * Holds one word of a word find, with its placement and state flags, serialized to JSON by
 * property name. IsEquivalentTo and the private copy constructor behind Clone each cover all
 * twelve properties. A property added to the class must be added to both, or copies will lose it
 * and comparisons will ignore it. Validate checks only the two text properties.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.WordFinds
{
    /// <summary>
    /// A word of a word find: its text, where it is placed in the grid, and whether it was found,
    /// placed or removed.
    /// </summary>
    public sealed class Word : IHasEquivalence<Word>
    {
        public Word()
        {
        }

        [JsonProperty("culture", NullValueHandling = NullValueHandling.Ignore)]
        public string Culture { get; set; }

        [JsonProperty("content", NullValueHandling = NullValueHandling.Ignore)]
        public string Content { get; set; }

        /// <summary>
        /// IsEquivalentTo compares this with ==, so any difference in the double, however small,
        /// makes two words differ.
        /// </summary>
        [JsonProperty("weight")]
        public double Weight { get; set; }

        [JsonProperty("direction")]
        public WordDirection Direction { get; set; }

        [JsonProperty("angle")]
        public WordAngle Angle { get; set; }

        /// <summary>
        /// The start and end rows and columns are stored independently; nothing here checks them
        /// against Angle, Direction or the length of Content.
        /// </summary>
        [JsonProperty("rowStart")]
        public int RowStart { get; set; }

        [JsonProperty("rowEnd")]
        public int RowEnd { get; set; }

        [JsonProperty("columnStart")]
        public int ColumnStart { get; set; }

        [JsonProperty("columnEnd")]
        public int ColumnEnd { get; set; }

        /// <summary>
        /// IsFound, IsPlaced and IsRemoved are independent booleans; no code here stops more than
        /// one of them from being set at the same time.
        /// </summary>
        [JsonProperty("isFound")]
        public bool IsFound { get; set; }

        [JsonProperty("isPlaced")]
        public bool IsPlaced { get; set; }

        [JsonProperty("isRemoved")]
        public bool IsRemoved { get; set; }

        public Word Clone()
        {
            return new Word(this);
        }

        public bool IsEquivalentTo(Word other)
        {
            return other != null
                && other.Culture == Culture
                && other.Content == Content
                && other.Weight == Weight
                && other.Direction == Direction
                && other.Angle == Angle
                && other.RowStart == RowStart
                && other.RowEnd == RowEnd
                && other.ColumnStart == ColumnStart
                && other.ColumnEnd == ColumnEnd
                && other.IsFound == IsFound
                && other.IsPlaced == IsPlaced
                && other.IsRemoved == IsRemoved;
        }

        /// <summary>
        /// Throws SyncItemException when the word has no culture or no content.
        /// </summary>
        public void Validate()
        {
            // Culture is rejected only when null, whereas Content must also be non-empty.
            if (Culture == null)
                throw new SyncItemException("Word Find words must have a culture");
            if (Content.IsNullOrEmpty())
                throw new SyncItemException("Word Find words must have content");
        }

        private Word(Word source)
        {
            // Every property is a string, number, enum or bool, so assigning each one gives a copy
            // that later changes to the source cannot affect.
            Culture = source.Culture;
            Content = source.Content;
            Weight = source.Weight;
            Direction = source.Direction;
            Angle = source.Angle;
            RowStart = source.RowStart;
            RowEnd = source.RowEnd;
            ColumnStart = source.ColumnStart;
            ColumnEnd = source.ColumnEnd;
            IsFound = source.IsFound;
            IsPlaced = source.IsPlaced;
            IsRemoved = source.IsRemoved;
        }
    }
}
