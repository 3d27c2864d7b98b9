namespace Torbevex.XamarinApiNative.v1
{
	// Determines the index of the article for an article ID
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ArticleIdToArticleNumberRequestDto : Facility.Core.ServiceDto<ArticleIdToArticleNumberRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="ArticleIdToArticleNumberRequestDto"/> class.
		/// </summary>
		public ArticleIdToArticleNumberRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// The string to use for the lookup.
		/// </summary>
		public string ArticleId { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(ArticleIdToArticleNumberRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && ArticleId == other.ArticleId;
		}
	}
}
