namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Unparsed word lemma information, returned for "gram:" data type references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class LemmaReferenceDto : global::Facility.Core.ServiceDto<LemmaReferenceDto>
	{
		/// <summary>
		/// All four fields are kept as unparsed strings, including Homograph, so an index compares
		/// as text: "01" and "1" are not equivalent. Any field may be null, and two null values
		/// count as equal.
		/// </summary>
		public LemmaReferenceDto()
		{
		}

		/// <summary>
		/// The Strong's analysis of this lemma.
		/// </summary>
		public string Analysis { get; set; }

		/// <summary>
		/// The language code of this lemma.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// The text of this lemma for the selected version.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// The homograph index of this lemma.
		/// </summary>
		public string Homograph { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(LemmaReferenceDto other) =>
			other != null &&
			Analysis == other.Analysis &&
			Language == other.Language &&
			Text == other.Text &&
			Homograph == other.Homograph;
	}
}
