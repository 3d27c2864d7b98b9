namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// A Bible reference parsed from text.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ParsedReferenceDto : global::Facility.Core.ServiceDto<ParsedReferenceDto>
	{
		/// <summary>
		/// TextOffset and TextLength locate the match in the parsed text: offset 10 with length 7
		/// covers characters 10 through 16. Both are nullable and compared by value; Reference is
		/// compared as a whole DTO.
		/// </summary>
		public ParsedReferenceDto()
		{
		}

		/// <summary>
		/// The parsed reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceDto Reference { get; set; }

		/// <summary>
		/// The location of the reference text in the source document.
		/// </summary>
		public int? TextOffset { get; set; }

		/// <summary>
		/// The length of the reference text in the source document.
		/// </summary>
		public int? TextLength { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(ParsedReferenceDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Reference, other.Reference) &&
			TextOffset == other.TextOffset &&
			TextLength == other.TextLength;
	}
}
