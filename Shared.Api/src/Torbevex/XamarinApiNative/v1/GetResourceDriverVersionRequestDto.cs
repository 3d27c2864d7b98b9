namespace Torbevex.XamarinApiNative.v1
{
	// Checks to see what version of the resource driver a resource uses
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetResourceDriverVersionRequestDto : Facility.Core.ServiceDto<GetResourceDriverVersionRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetResourceDriverVersionRequestDto"/> class.
		/// </summary>
		public GetResourceDriverVersionRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetResourceDriverVersionRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath;
		}
	}
}
