namespace Torbevex.XamarinApiNative.v1
{
	// Determines the id of the article for an article index
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ArticleNumberToArticleIdRequestDto : Facility.Core.ServiceDto<ArticleNumberToArticleIdRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="ArticleNumberToArticleIdRequestDto"/> class.
		/// </summary>
		public ArticleNumberToArticleIdRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// The index of the article for the lookup.
		/// </summary>
		public int? ArticleNumber { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(ArticleNumberToArticleIdRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && ArticleNumber == other.ArticleNumber;
		}
	}
}
