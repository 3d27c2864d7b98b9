namespace Torbevex.XamarinApiNative.v1
{
	// Extracts chapter offset, verse offset from starting character, length
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetArticleOffsetFromAbsoluteCharacterRequestDto : Facility.Core.ServiceDto<GetArticleOffsetFromAbsoluteCharacterRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetArticleOffsetFromAbsoluteCharacterRequestDto"/> class.
		/// </summary>
		public GetArticleOffsetFromAbsoluteCharacterRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// IndexedOffset
		/// </summary>
		public int? IndexedOffset { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetArticleOffsetFromAbsoluteCharacterRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && IndexedOffset == other.IndexedOffset;
		}
	}
}
