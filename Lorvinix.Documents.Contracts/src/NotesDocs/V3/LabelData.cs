using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Lorvinix.Documents.Contracts.Labels.V1;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    #region LabelData class

    /// <summary>
    /// Label metadata.  This appears inside arrays of notes item attachment/line items.
    /// </summary>
    public sealed class LabelData : IHasEquivalence<LabelData>
    {
        #region Name property

        /// <summary>
        /// Name.
        /// </summary>
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        #endregion

        #region Attributes property

        /// <summary>
        /// Attributes associated with the label.
        /// </summary>
        [JsonProperty("attributes", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<LabelAttributeData> Attributes { get; set; }

        #endregion

        #region methods

        #region Clone method

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        /// <returns>The copy.</returns>
        public LabelData Clone()
        {
            // Name is a string, so the copy shares it; only the attribute collection is rebuilt,
            // with each attribute cloned, so changes to the copy's attributes never reach this
            // label. A null collection stays null.
            return new LabelData()
            {
                Name = Name,
                Attributes = Attributes == null ? null : Attributes.Select(x => x.Clone()).ToReadOnlyCollection(),
            };
        }

        #endregion

        #region IsEquivalentTo method

        /// <summary>
        /// Determines whether this object is equivalent to another object, in the "functionally identical" sense.
        /// An object is equivalent if it differs only in runtime data or transient values such as sync download times.
        /// </summary>
        /// <param name="other">Another object to compare in the "functionally identical" sense.</param>
        /// <returns><c>true</c> iff the objects are equivalent.</returns>
        public bool IsEquivalentTo(LabelData other)
        {
            // The sequence comparison is called on other's Attributes, which may be null;
            // equivalence of two labels depends on the extension handling a null receiver. Name
            // comparison is ordinal and case-sensitive.
            return other != null && other.Name == Name && other.Attributes.AreSequencesEquivalent(Attributes);
        }

        #endregion

        #endregion
    }

    #endregion
}
