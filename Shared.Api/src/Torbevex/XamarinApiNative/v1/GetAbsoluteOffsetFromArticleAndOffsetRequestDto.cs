namespace Torbevex.XamarinApiNative.v1
{
	// Extracts the absolute offset from an article and offset
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetAbsoluteOffsetFromArticleAndOffsetRequestDto : Facility.Core.ServiceDto<GetAbsoluteOffsetFromArticleAndOffsetRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetAbsoluteOffsetFromArticleAndOffsetRequestDto"/> class.
		/// </summary>
		public GetAbsoluteOffsetFromArticleAndOffsetRequestDto()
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
		/// Offset
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetAbsoluteOffsetFromArticleAndOffsetRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && Article == other.Article && Offset == other.Offset;
		}
	}
}
