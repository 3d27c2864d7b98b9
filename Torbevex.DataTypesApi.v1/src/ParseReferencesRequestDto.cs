namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The request for parsing references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ParseReferencesRequestDto : global::Facility.Core.ServiceDto<ParseReferencesRequestDto>
	{
		/// <summary>
		/// Offset and Limit page through results; Offset is tied to the current text, so if the
		/// text changes between calls a saved offset can point into the wrong place. Kind is
		/// nullable and, as an enum-like struct, compares case-insensitively, while Text and
		/// Language compare case-sensitively.
		/// </summary>
		public ParseReferencesRequestDto()
		{
		}

		/// <summary>
		/// The text to parse.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// The data type to return.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.DataTypeIdDto DataType { get; set; }

		/// <summary>
		/// The kind of parsing to use.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ParseReferencesKind? Kind { get; set; }

		/// <summary>
		/// The language of the rendered reference.
		/// </summary>
		public string Language { get; set; }

		/// <summary>
		/// The maximum number of results to return.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// The starting offset of the results. CAUTION: Using offset may not return the correct results if the text is edited between requests. Use "Limit" to limit the results and retry with a larger limit and a new offset.
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// The settings for the returned references.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceSettingsDto Settings { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(ParseReferencesRequestDto other) =>
			other != null &&
			Text == other.Text &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(DataType, other.DataType) &&
			Kind == other.Kind &&
			Language == other.Language &&
			Limit == other.Limit &&
			Offset == other.Offset &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings);
	}
}
