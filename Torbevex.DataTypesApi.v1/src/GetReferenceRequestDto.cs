namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The request for getting a reference.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetReferenceRequestDto : global::Facility.Core.ServiceDto<GetReferenceRequestDto>
	{
		/// <summary>
		/// Raw and Uri are alternatives and should not both be set, though nothing here rejects
		/// that; the rule is left to the service. DataTypeName stands in for a "datatype:" prefix
		/// on Uri. Text may also be given through the "$" operator on Raw. All strings compare
		/// ordinally and case-sensitively in IsEquivalentTo.
		/// </summary>
		public GetReferenceRequestDto()
		{
		}

		/// <summary>
		/// The raw reference to get, cannot be specified with "Uri".
		/// </summary>
		public string Raw { get; set; }

		/// <summary>
		/// The references URI to get, cannot be specified with "Raw".
		/// </summary>
		public string Uri { get; set; }

		/// <summary>
		/// The name of the data type, an alternative to the "datatype:" prefix on a "Uri".
		/// </summary>
		public string DataTypeName { get; set; }

		/// <summary>
		/// A version name for data types that have a version, may be called directly or with the "$" operator on "Raw".
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// The language of the rendered reference.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// The style of the rendered reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.RenderedReferenceStyle? Style { get; set; }

		/// <summary>
		/// Render the title and full-title as XML.
		/// </summary>
		public bool? RichTextXmlField { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetReferenceRequestDto other) =>
			other != null &&
			Raw == other.Raw &&
			Uri == other.Uri &&
			DataTypeName == other.DataTypeName &&
			Text == other.Text &&
			Language == other.Language &&
			Style == other.Style &&
			RichTextXmlField == other.RichTextXmlField;
	}
}
