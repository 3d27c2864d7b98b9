namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Contains the references parsed from the text.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ParseReferencesResponseDto : global::Facility.Core.ServiceDto<ParseReferencesResponseDto>
	{
		/// <summary>
		/// More is true when parsing stopped early, such as at the request Limit, and more text is
		/// left; repeat the request with a later Offset to read the rest. Items may be null and are
		/// compared in order.
		/// </summary>
		public ParseReferencesResponseDto()
		{
		}

		/// <summary>
		/// The parsed references.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.DataTypesApi.v1.ParsedReferenceDto> Items { get; set; }

		/// <summary>
		/// True if there is more text to parse.
		/// </summary>
		public bool? More { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(ParseReferencesResponseDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) &&
			More == other.More;
	}
}
