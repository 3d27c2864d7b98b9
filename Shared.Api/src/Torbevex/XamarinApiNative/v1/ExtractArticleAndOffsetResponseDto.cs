namespace Torbevex.XamarinApiNative.v1
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ExtractArticleAndOffsetResponseDto : Facility.Core.ServiceDto<ExtractArticleAndOffsetResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="ExtractArticleAndOffsetResponseDto"/> class.
		/// </summary>
		public ExtractArticleAndOffsetResponseDto()
		{
		}

		/// <summary>
		/// The article that contains the byte offset.
		/// </summary>
		public int? Article { get; set; }

		/// <summary>
		/// The byte offset within the article.
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(ExtractArticleAndOffsetResponseDto other)
		{
			return other != null && Article == other.Article && Offset == other.Offset;
		}
	}
}
