using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Lorvinix.Documents.Contracts.WordFinds
{
    /// <summary>
    /// A synchronization item for WordFind data.
    /// </summary>
    public sealed class WordFindSyncItem : SyncItem
    {
        #region Static Fields

        /// <summary>
        /// Service name used to route these items through sync.
        /// </summary>
        public const string ServiceName = "WordFinds";

        /// <summary>
        /// Gap between consecutive ranks from GetRankFromPositionIndex.
        /// </summary>
        public static readonly long DefaultRankGap = 1000000000;
        #endregion

        #region Constructor
        public WordFindSyncItem()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Word Find title represented as string.
        /// </summary>
        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// Identifier for the lower-level resource corresponding to this word find item.
        /// If no such resource exists, this value should be null.
        /// </summary>
        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Word find specific culture string.
        /// </summary>
        [JsonProperty("culture", NullValueHandling = NullValueHandling.Ignore)]
        public string Culture { get; set; }

        /// <summary>
        /// A flag indicating how the cell content of the Word Find should be displayed.
        /// </summary>
        [JsonProperty("display", NullValueHandling = NullValueHandling.Ignore)]
        public WordFindDisplay? Display { get; set; }

        /// <summary>
        /// A flag indicating the relative size of the Word Find.
        /// </summary>
        [JsonProperty("size", NullValueHandling = NullValueHandling.Ignore)]
        public WordFindSize? Size { get; set; }

        ///<summary>
        /// A flag indicating whether a word can run upwards when generated.
        /// </summary>
        [JsonProperty("allowUp", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowUp { get; set; }

        ///<summary>
        /// A flag indicating whether a word can run leftwards when generated.
        /// </summary>
        [JsonProperty("allowLeft", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowLeft { get; set; }

        ///<summary>
        /// A flag indicating whether a word can run diagonally when generated.
        /// </summary>
        [JsonProperty("allowDiagonals", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowDiagonals { get; set; }

        ///<summary>
        /// A flag indicating whether a word can be placed backwards when generated.
        /// </summary>
        [JsonProperty("allowBackwards", NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowBackwards { get; set; }

        /// <summary>
        /// These are the rows composed the Word Find with each row as an array element.
        /// </summary>
        [JsonProperty("grid", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Grid { get; set; }

        /// <summary>
        /// A key value dictionary of all the words used in the Word Find, word root is the key and the value is the Word object.
        /// </summary>
        [JsonProperty("words", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyDictionary<string, Word> Words { get; set; }

        /// <summary>
        /// A string representing a passage reference.
        /// </summary>
        [JsonProperty("passage", NullValueHandling = NullValueHandling.Ignore)]
        public string Passage { get; set; }

        /// <summary>
        /// A collection of references.
        /// </summary>
        [JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> References { get; set; }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// IDs are the GUID as lowercase hex with no dashes.
        /// </summary>
        public static string ConvertGuidToId(Guid guid)
        {
            return guid.ToLowerNoDashString();
        }

        public static Guid ConvertIdToGuid(string id)
        {
            var convertedId = TryConvertIdToGuid(id);
            if (!convertedId.HasValue)
            {
                throw new SyncItemException("ID must be a GUID in the default format.");
            }

            return convertedId.Value;
        }

        /// <summary>
        /// Returns null unless the string parses and is already in exactly the lowercase no-dash
        /// form, so the same GUID in another format is rejected.
        /// </summary>
        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid guid;
            if (!GuidUtility.TryParse(id, out guid)
                || id != guid.ToLowerNoDashString())
            {
                return null;
            }

            return guid;
        }

        public WordFindSyncItem Clone()
        {
            return (WordFindSyncItem)CloneCore();
        }
        #endregion

        #region Protected and Private Methods

        /// <summary>
        /// Words are compared by key and by Word equivalence rather than reference, so a cloned
        /// item stays equivalent to its source.
        /// </summary>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var otherItem = other as WordFindSyncItem;

            if (otherItem != null
                && Title == otherItem.Title
                && ResourceId == otherItem.ResourceId
                && Culture == otherItem.Culture
                && Display == otherItem.Display
                && Size == otherItem.Size
                && AllowUp == otherItem.AllowUp
                && AllowLeft == otherItem.AllowLeft
                && AllowDiagonals == otherItem.AllowDiagonals
                && AllowBackwards == otherItem.AllowBackwards
                && otherItem.Grid.AreEqual(Grid)
                && otherItem.Words.AreEqual(Words, new GenericEqualityComparer<KeyValuePair<string, Word>>((x, y) => (x.Key == y.Key) && x.Value.IsEquivalentTo(y.Value)))
                && Passage == otherItem.Passage
                && otherItem.References.AreEqual(References))
            {
                return true;
            }

            return false;
        }

        protected override SyncItem CloneCore()
        {
            return new WordFindSyncItem(this);
        }

        /// <summary>
        /// Checks run in order and throw on the first problem found; each word is validated only
        /// after the item itself passes.
        /// </summary>
        protected override void ValidateCore()
        {
            if (Title == null)
            {
                throw new SyncItemException("Word Finds must have a title");
            }
            if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
            {
                throw new SyncItemException(StringUtility.FormatInvariant("Invalid resource id: '{0}'", ResourceId));
            }
            if (Culture == null)
            {
                throw new SyncItemException("Word Finds must have a culture");
            }
            if (Display == null)
            {
                throw new SyncItemException("Word Finds must have a display mode");
            }
            if (Size == null)
            {
                throw new SyncItemException("Word Finds must have a size");
            }
            if (Grid == null)
            {
                throw new SyncItemException("Word Finds has to have a grid");
            }
            // A null row is rejected, while an empty string row is not.
            if (Grid.Any(item => item == null))
            {
                throw new SyncItemException("Word Finds cannot have an empty grid row");
            }
            if (Passage == null)
            {
                throw new SyncItemException("Word Finds must have a passage");
            }
            if (References != null && References.Any(item => item == null))
            {
                throw new SyncItemException("Word Finds cannot have empty reference");
            }
            if (Words == null)
            {
                throw new SyncItemException("Word Finds has to have words");
            }

            Words.EmptyIfNull().ForEach(x => x.Value.Validate());
        }

        /// <summary>
        /// Words are cloned one by one so changing the copy's words leaves the source untouched;
        /// Grid and References get new wrappers around the source lists.
        /// </summary>
        private WordFindSyncItem(WordFindSyncItem source)
            : base(source)
        {
            Title = source.Title;
            // An empty resource id becomes null, matching the rule that no resource is stored as
            // null.
            ResourceId = StringUtility.IsNullOrEmpty(source.ResourceId) ? null : source.ResourceId;
            Culture = source.Culture;
            Display = source.Display;
            Size = source.Size;
            AllowUp = source.AllowUp;
            AllowLeft = source.AllowLeft;
            AllowDiagonals = source.AllowDiagonals;
            AllowBackwards = source.AllowBackwards;
            Grid = new ReadOnlyCollection<string>(source.Grid);
            Words = new ReadOnlyDictionary<string, Word>(source.Words.ToDictionary(item => item.Key, item => item.Value.Clone()));
            Passage = source.Passage;
            References = source.References == null ? null : new ReadOnlyCollection<string>(source.References);
        }
        #endregion
    }
}
