namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The request for getting a data type.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetDataTypeRequestDto : global::Facility.Core.ServiceDto<GetDataTypeRequestDto>
	{
		/// <summary>
		/// Every property is optional and may be null. IsEquivalentTo compares Name and Language as
		/// plain strings, which is ordinal and case-sensitive, unlike the enum-like Style, whose
		/// equality ignores case.
		/// </summary>
		public GetDataTypeRequestDto()
		{
		}

		/// <summary>
		/// The name of the data type to get.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The language of the rendered data type.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// The style of the rendered data type.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.RenderedDataTypeStyle? Style { get; set; }

		/// <summary>
		/// Render the description as XML.
		/// </summary>
		public bool? RichTextXmlField { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetDataTypeRequestDto other) =>
			other != null &&
			Name == other.Name &&
			Language == other.Language &&
			Style == other.Style &&
			RichTextXmlField == other.RichTextXmlField;
	}
}
