/*
 * A label template attached to a highlighting style: a name, a prompt flag and a list of label
 * attributes, with copy and equivalence support.
 */
namespace Lorvinix.Documents.Contracts.Highlighting.V3
{
    using Libronix.Utility;
    using Lorvinix.Documents.Contracts.Labels.V1;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Collections.ObjectModel;
    using System.Linq;

    public sealed class LabelTemplateData : IHasEquivalence<LabelTemplateData>
    {
        [JsonProperty("name", NullValueHandling=NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("prompt", NullValueHandling=NullValueHandling.Ignore)]
        public bool ShouldPrompt { get; set; }

        [JsonProperty("attributes", NullValueHandling=NullValueHandling.Ignore)]
        public ReadOnlyCollection<LabelAttributeData> Attributes { get; set; }

        public LabelTemplateData Clone()
        {
            // Each attribute is cloned into a new read-only collection, which gives a deep copy. A
            // null attribute list stays null.
            return new LabelTemplateData { Name = this.Name, ShouldPrompt = this.ShouldPrompt, Attributes = (this.Attributes != null) ? this.Attributes.Select<LabelAttributeData, LabelAttributeData>(x => x.Clone()).ToReadOnlyCollection<LabelAttributeData>() : null };
        }

        public bool IsEquivalentTo(LabelTemplateData other)
        {
            // A null other is never equivalent. The attribute lists are compared with
            // Equivalence.AreSequencesEquivalent, not by reference.
            return ((other != null) && ((other.Name == this.Name) && (other.ShouldPrompt == this.ShouldPrompt))) && Equivalence.AreSequencesEquivalent<LabelAttributeData>(other.Attributes, this.Attributes);
        }
    }
}
