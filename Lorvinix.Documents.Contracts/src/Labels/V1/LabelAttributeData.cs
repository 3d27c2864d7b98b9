/*
 * Describes one attribute of a label: a name, a type string, a required flag, a list of values and
 * a valid-values string. It supports value comparison and copying.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Libronix.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Labels.V1
{
    public sealed class LabelAttributeData : IHasEquivalence<LabelAttributeData>
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// Type has no DefaultValue attribute, so the default being ignored is null, and a null
        /// Type is omitted from the JSON.
        /// </summary>
        [JsonProperty("type", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Type { get; set; }

        [JsonProperty("required", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool IsRequired { get; set; }

        [JsonProperty("values", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Values { get; set; }

        [JsonProperty("validValues", NullValueHandling = NullValueHandling.Ignore)]
        public string ValidValues { get; set; }

        /// <summary>
        /// This is a shallow copy: the clone shares the same Values collection instance rather than
        /// a copy of it.
        /// </summary>
        public LabelAttributeData Clone()
        {
            return new LabelAttributeData
            {
                Name = this.Name,
                Type = this.Type,
                IsRequired = this.IsRequired,
                Values = this.Values,
                ValidValues = this.ValidValues
            };
        }

        /// <summary>
        /// Values is compared with AreEqual instead of by reference. The string fields use ==, so
        /// their comparison is ordinal and case-sensitive.
        /// </summary>
        public bool IsEquivalentTo(LabelAttributeData other)
        {
            return other != null && other.Name == Name && other.Type == Type && other.IsRequired == IsRequired
                && other.Values.AreEqual(Values) && other.ValidValues == ValidValues;
        }
    }
}
