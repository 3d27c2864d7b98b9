namespace Torbevex.XamarinApiNative.v1
{
	// Determines the id of the article for an article index
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ArticleNumberToArticleIdResponseDto : Facility.Core.ServiceDto<ArticleNumberToArticleIdResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="ArticleNumberToArticleIdResponseDto"/> class.
		/// </summary>
		public ArticleNumberToArticleIdResponseDto()
		{
		}

		/// <summary>
		/// The ID of the article; empty means none found
		/// </summary>
		public string ArticleId { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(ArticleNumberToArticleIdResponseDto other)
		{
			return other != null && ArticleId == other.ArticleId;
		}
	}
}
