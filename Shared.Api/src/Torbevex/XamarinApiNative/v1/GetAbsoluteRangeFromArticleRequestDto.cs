namespace Torbevex.XamarinApiNative.v1
{
	// Extracts the absolute range from an article
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetAbsoluteRangeFromArticleRequestDto : Facility.Core.ServiceDto<GetAbsoluteRangeFromArticleRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetAbsoluteRangeFromArticleRequestDto"/> class.
		/// </summary>
		public GetAbsoluteRangeFromArticleRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// Article
		/// </summary>
		public int? Article { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetAbsoluteRangeFromArticleRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && Article == other.Article;
		}
	}
}
