using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    /// <summary>
    /// Styles and fields chosen in a visual filter; either may be null, but never an empty list.
    /// </summary>
    public sealed class VisualFilterSelection : IHasEquivalence<VisualFilterSelection>
    {
        public VisualFilterSelection()
        {
        }

        /// <summary>
        /// Styles is a ReadOnlyCollection that represents Visual Filter's styles.
        /// This does not represents an empty array of styles but a null Styles.
        /// </summary>
        [JsonProperty("styles", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Styles { get; set; }

        /// <summary>
        /// Fields is a ReadOnlyCollection that represents Visual Filter's searchable fields.
        /// </summary>
        [JsonProperty("fields", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Fields { get; set; }

        /// <summary>
        /// Compares both lists with AreEqual, called on the other selection's values.
        /// </summary>
        public bool IsEquivalentTo(VisualFilterSelection otherSelection)
        {
            return otherSelection != null && 
                otherSelection.Styles.AreEqual(Styles) &&
                otherSelection.Fields.AreEqual(Fields);
        }

        /// <summary>
        /// Rejects empty lists so that none is represented only by null, which serialization leaves
        /// out.
        /// </summary>
        public void Validate()
        {
            if (Styles != null && Styles.Count == 0)
            {
                throw new SyncItemException("Visual Filter Selection Styles must be null if empty.");
            }

            if (Fields != null && Fields.Count == 0)
            {
                throw new SyncItemException("Visual Filter Selection Fields must be null if empty.");
            }
        }

        public VisualFilterSelection Clone()
        {
            return new VisualFilterSelection(this);
        }

        #region Private methods

        /// <summary>
        /// Both lists are shared with the source, not copied.
        /// </summary>
        private VisualFilterSelection(VisualFilterSelection source)
        {
            Styles = source.Styles;
            Fields = source.Fields;
        }

        #endregion
    }
}
