namespace Torbevex.XamarinApiNative.v1
{
	// Get the plain text for the specified range.
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetPlainTextForTextRangeRequestDto : Facility.Core.ServiceDto<GetPlainTextForTextRangeRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetPlainTextForTextRangeRequestDto"/> class.
		/// </summary>
		public GetPlainTextForTextRangeRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// Start of the range of characters to convert.
		/// </summary>
		public int? IndexedOffset { get; set; }

		/// <summary>
		/// Number of characters to convert.
		/// </summary>
		public int? IndexedLength { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetPlainTextForTextRangeRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && IndexedOffset == other.IndexedOffset && IndexedLength == other.IndexedLength;
		}
	}
}
