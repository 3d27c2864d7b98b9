namespace Torbevex.XamarinApiNative.v1
{
	// Checks to see what resource ID a resource uses
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetResourceIdResponseDto : Facility.Core.ServiceDto<GetResourceIdResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetResourceIdResponseDto"/> class.
		/// </summary>
		public GetResourceIdResponseDto()
		{
		}

		/// <summary>
		/// The resource ID
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetResourceIdResponseDto other)
		{
			return other != null && ResourceId == other.ResourceId;
		}
	}
}
