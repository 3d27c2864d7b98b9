namespace Torbevex.XamarinApiNative.v1
{
	// Extracts chapter offset, verse offset from starting character, length
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetArticleOffsetFromAbsoluteCharacterResponseDto : Facility.Core.ServiceDto<GetArticleOffsetFromAbsoluteCharacterResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetArticleOffsetFromAbsoluteCharacterResponseDto"/> class.
		/// </summary>
		public GetArticleOffsetFromAbsoluteCharacterResponseDto()
		{
		}

		/// <summary>
		/// Chapter Offset
		/// </summary>
		public int? Article { get; set; }

		/// <summary>
		/// Verse Offset
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// Success
		/// </summary>
		public bool? Success { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetArticleOffsetFromAbsoluteCharacterResponseDto other)
		{
			return other != null && Article == other.Article && Offset == other.Offset && Success == other.Success;
		}
	}
}
