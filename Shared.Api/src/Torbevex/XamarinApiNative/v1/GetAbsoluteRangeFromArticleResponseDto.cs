namespace Torbevex.XamarinApiNative.v1
{
	// Extracts the absolute range from an article
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetAbsoluteRangeFromArticleResponseDto : Facility.Core.ServiceDto<GetAbsoluteRangeFromArticleResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetAbsoluteRangeFromArticleResponseDto"/> class.
		/// </summary>
		public GetAbsoluteRangeFromArticleResponseDto()
		{
		}

		/// <summary>
		/// Absolute Start
		/// </summary>
		public int? AbsoluteStart { get; set; }

		/// <summary>
		/// Absolute End
		/// </summary>
		public int? AbsoluteEnd { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetAbsoluteRangeFromArticleResponseDto other)
		{
			return other != null && AbsoluteStart == other.AbsoluteStart && AbsoluteEnd == other.AbsoluteEnd;
		}
	}
}
