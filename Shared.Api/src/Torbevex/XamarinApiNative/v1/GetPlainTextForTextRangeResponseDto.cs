namespace Torbevex.XamarinApiNative.v1
{
	// Get the plain text for the specified range.
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetPlainTextForTextRangeResponseDto : Facility.Core.ServiceDto<GetPlainTextForTextRangeResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetPlainTextForTextRangeResponseDto"/> class.
		/// </summary>
		public GetPlainTextForTextRangeResponseDto()
		{
		}

		/// <summary>
		/// The plain text in the specified range.
		/// </summary>
		public string PlainText { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetPlainTextForTextRangeResponseDto other)
		{
			return other != null && PlainText == other.PlainText;
		}
	}
}
