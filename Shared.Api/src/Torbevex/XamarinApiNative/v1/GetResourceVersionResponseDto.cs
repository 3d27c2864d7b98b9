namespace Torbevex.XamarinApiNative.v1
{
	// Checks to see what resource version a resource uses
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetResourceVersionResponseDto : Facility.Core.ServiceDto<GetResourceVersionResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetResourceVersionResponseDto"/> class.
		/// </summary>
		public GetResourceVersionResponseDto()
		{
		}

		/// <summary>
		/// The resource version
		/// </summary>
		public string ResourceVersion { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetResourceVersionResponseDto other)
		{
			return other != null && ResourceVersion == other.ResourceVersion;
		}
	}
}
