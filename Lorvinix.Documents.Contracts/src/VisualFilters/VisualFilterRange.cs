/*
 * Describes a titled visual filter range with an optional list of reference strings and a
 * user-defined flag. Validate requires a title and rejects a reference list that is non-null but
 * empty, while Clone and IsEquivalentTo carry and compare the same three values.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterRange : IHasEquivalence<VisualFilterRange>
    {
        public VisualFilterRange()
        {
        }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("refs", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> References { get; set; }

        /// <summary>
        /// Because the default is false and default values are ignored, the flag is written to JSON
        /// only when it is true.
        /// </summary>
        [JsonProperty("user", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool IsUserDefined { get; set; }

        public VisualFilterRange Clone()
        {
            return new VisualFilterRange(this);
        }

        public bool IsEquivalentTo(VisualFilterRange otherRange)
        {
            return otherRange != null && otherRange.Title == Title
                && otherRange.References.AreEqual(References)
                && otherRange.IsUserDefined == IsUserDefined;
        }

        public void Validate()
        {
            if (Title == null)
            {
                throw new SyncItemException("Visual filter range title should not be null.");
            }

            if (References != null && References.Count == 0)
            {
                throw new SyncItemException("References should be null if empty");
            }
        }

        /// <summary>
        /// References is assigned by reference, so a clone shares the same collection instance as
        /// its source.
        /// </summary>
        private VisualFilterRange(VisualFilterRange source)
        {
            Title = source.Title;
            References = source.References;
            IsUserDefined = source.IsUserDefined;
        }
    }
}
