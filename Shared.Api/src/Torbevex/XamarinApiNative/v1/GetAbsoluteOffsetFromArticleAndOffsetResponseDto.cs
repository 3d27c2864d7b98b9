namespace Torbevex.XamarinApiNative.v1
{
	// Extracts the absolute offset from an article and offset
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetAbsoluteOffsetFromArticleAndOffsetResponseDto : Facility.Core.ServiceDto<GetAbsoluteOffsetFromArticleAndOffsetResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetAbsoluteOffsetFromArticleAndOffsetResponseDto"/> class.
		/// </summary>
		public GetAbsoluteOffsetFromArticleAndOffsetResponseDto()
		{
		}

		/// <summary>
		/// Absolute Offset
		/// </summary>
		public int? AbsoluteOffset { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetAbsoluteOffsetFromArticleAndOffsetResponseDto other)
		{
			return other != null && AbsoluteOffset == other.AbsoluteOffset;
		}
	}
}
