namespace Torbevex.XamarinApiNative.v1
{
	// Checks to see what version of the resource driver a resource uses
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetResourceDriverVersionResponseDto : Facility.Core.ServiceDto<GetResourceDriverVersionResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetResourceDriverVersionResponseDto"/> class.
		/// </summary>
		public GetResourceDriverVersionResponseDto()
		{
		}

		/// <summary>
		/// The resource driver version
		/// </summary>
		public string ResourceDriverVersion { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetResourceDriverVersionResponseDto other)
		{
			return other != null && ResourceDriverVersion == other.ResourceDriverVersion;
		}
	}
}
