namespace Torbevex.XamarinApiNative.v1
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class DurablePositionContextDataDto : Facility.Core.ServiceDto<DurablePositionContextDataDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="DurablePositionContextDataDto"/> class.
		/// </summary>
		public DurablePositionContextDataDto()
		{
		}

		/// <summary>
		/// The first chunk of characters at the start position in the resource.
		/// </summary>
		public string PositionContext { get; set; }

		/// <summary>
		/// The offset within the article of the start position in the resource.
		/// </summary>
		public int? OffsetInContext { get; set; }

		/// <summary>
		/// The length of the article in characters that contains the start position of the resource.
		/// </summary>
		public int? ArticleLength { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(DurablePositionContextDataDto other)
		{
			return other != null && PositionContext == other.PositionContext && OffsetInContext == other.OffsetInContext && ArticleLength == other.ArticleLength;
		}
	}
}
