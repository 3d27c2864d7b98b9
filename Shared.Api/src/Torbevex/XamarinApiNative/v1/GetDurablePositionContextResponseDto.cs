namespace Torbevex.XamarinApiNative.v1
{
	// Gets durable a sequence of characters that identify a idenx offset within a resource
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetDurablePositionContextResponseDto : Facility.Core.ServiceDto<GetDurablePositionContextResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetDurablePositionContextResponseDto"/> class.
		/// </summary>
		public GetDurablePositionContextResponseDto()
		{
		}

		/// <summary>
		/// The sequence of characters.
		/// </summary>
		public DurablePositionContextDataDto Context { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetDurablePositionContextResponseDto other)
		{
			return other != null && Facility.Core.ServiceDataUtility.AreEquivalentDtos(Context, other.Context);
		}
	}
}
