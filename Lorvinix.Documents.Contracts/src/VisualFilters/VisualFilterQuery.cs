/*
 * Holds a visual filter's text and style strings, which are written to JSON only when non-null.
 * Validate enforces that an absent value is null rather than an empty string, Clone copies both
 * values into a new instance, and IsEquivalentTo compares them.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterQuery : IHasEquivalence<VisualFilterQuery>
    {
        public VisualFilterQuery()
        {
        }

        [JsonProperty("text", NullValueHandling = NullValueHandling.Ignore)]
        public string Text { get; set; }

        [JsonProperty("style", NullValueHandling = NullValueHandling.Ignore)]
        public string Style { get; set; }

        public VisualFilterQuery Clone()
        {
            return new VisualFilterQuery(this);
        }

        public bool IsEquivalentTo(VisualFilterQuery otherQuery)
        {
            // A null argument is never equivalent, and the strings compare ordinally, so null
            // matches only null and never an empty string.
            return otherQuery != null &&
                otherQuery.Text == Text &&
                otherQuery.Style == Style;
        }

        /// <summary>
        /// Null is allowed for either value; only an empty string throws.
        /// </summary>
        public void Validate()
        {
            if (Style != null && Style == string.Empty)
            {
                throw new SyncItemException("Visual Filter Query Style must be null if empty.");
            }

            if (Text != null && Text == string.Empty)
            {
                throw new SyncItemException("Visual Filter Query Text must be null if empty.");
            }
        }

        #region Private methods

        private VisualFilterQuery(VisualFilterQuery source)
        {
            Text = source.Text;
            Style = source.Style;
        }

        #endregion
    }
}
