using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Json;
using Lorvinix.Documents.Contracts.Labels.V1;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Highlighting.V2
{
	/// <summary>
	/// Represents the data for a label template.
	/// </summary>
	/// <remarks>This type is immutable.</remarks>
	public sealed class LabelTemplateData : IHasEquivalence<LabelTemplateData>
	{
		/// <summary>
		/// Gets the name of the label attribute.
		/// </summary>
		[JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		/// <summary>
		/// Gets a value indicating whether the label attribute should be prompted for when adding labels.
		/// </summary>
		[JsonProperty("prompt", NullValueHandling = NullValueHandling.Ignore)]
		public bool ShouldPrompt { get; set; }

		/// <summary>
		/// Gets any default values for the label.
		/// </summary>
		[JsonProperty("attributes", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<LabelAttributeData> Attributes { get; set; }

		/// <summary>
		/// Creates a clone of the label template data.
		/// </summary>
		/// <returns>The clone.</returns>
		public LabelTemplateData Clone()
		{
			// Each attribute is cloned, so the copy holds no attribute instances shared with this
			// template.
			return new LabelTemplateData
			{
				Name = this.Name,
				ShouldPrompt = this.ShouldPrompt,
				Attributes = Attributes == null ? null : Attributes.Select(x => x.Clone()).ToReadOnlyCollection()
			};
		}

		/// <summary>
		/// Returns a value indicating whether the label template data is equivalent to another label template data.
		/// </summary>
		/// <param name="other">The other label template data.</param>
		/// <returns><see langword="true"/> if the specified object is equivalent to this object; otherwise, <see langword="false"/>.</returns>
		public bool IsEquivalentTo(LabelTemplateData other)
		{
			// Attributes are compared through an extension call on other.Attributes, so a null
			// collection on either side is left to AreSequencesEquivalent to handle.
			return other != null &&
				other.Name == Name &&
				other.ShouldPrompt == ShouldPrompt &&
				other.Attributes.AreSequencesEquivalent(Attributes);
		}
	}
}
