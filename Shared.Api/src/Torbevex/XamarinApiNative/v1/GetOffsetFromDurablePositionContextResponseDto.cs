namespace Torbevex.XamarinApiNative.v1
{
	// Get byte offset from a durable position
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetOffsetFromDurablePositionContextResponseDto : Facility.Core.ServiceDto<GetOffsetFromDurablePositionContextResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetOffsetFromDurablePositionContextResponseDto"/> class.
		/// </summary>
		public GetOffsetFromDurablePositionContextResponseDto()
		{
		}

		/// <summary>
		/// Absolute offset from the beginning of the resource, or -1 on failure.
		/// </summary>
		public int? AbsoluteOffset { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetOffsetFromDurablePositionContextResponseDto other)
		{
			return other != null && AbsoluteOffset == other.AbsoluteOffset;
		}
	}
}
