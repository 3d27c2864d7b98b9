namespace Torbevex.XamarinApiNative.v1
{
	// Determines the index of the article for an article ID
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ArticleIdToArticleNumberResponseDto : Facility.Core.ServiceDto<ArticleIdToArticleNumberResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="ArticleIdToArticleNumberResponseDto"/> class.
		/// </summary>
		public ArticleIdToArticleNumberResponseDto()
		{
		}

		/// <summary>
		/// The index of the article; -1 means not found.
		/// </summary>
		public int? ArticleNumber { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(ArticleIdToArticleNumberResponseDto other)
		{
			return other != null && ArticleNumber == other.ArticleNumber;
		}
	}
}
