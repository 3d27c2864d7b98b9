namespace Torbevex.XamarinApiNative.v1
{
	// Get the rich text for the specified range.
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetRichTextForTextRangeResponseDto : Facility.Core.ServiceDto<GetRichTextForTextRangeResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetRichTextForTextRangeResponseDto"/> class.
		/// </summary>
		public GetRichTextForTextRangeResponseDto()
		{
		}

		/// <summary>
		/// The rich text in the specified range.
		/// </summary>
		public string RichText { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetRichTextForTextRangeResponseDto other)
		{
			return other != null && RichText == other.RichText;
		}
	}
}
