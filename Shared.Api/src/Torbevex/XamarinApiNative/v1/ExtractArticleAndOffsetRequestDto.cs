namespace Torbevex.XamarinApiNative.v1
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class ExtractArticleAndOffsetRequestDto : Facility.Core.ServiceDto<ExtractArticleAndOffsetRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="ExtractArticleAndOffsetRequestDto"/> class.
		/// </summary>
		public ExtractArticleAndOffsetRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// Position in the format '[chapter_offset][verse_offset][IndexedOffset]'
		/// </summary>
		public string Position { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(ExtractArticleAndOffsetRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && Position == other.Position;
		}
	}
}
