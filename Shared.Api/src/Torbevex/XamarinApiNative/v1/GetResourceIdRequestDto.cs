namespace Torbevex.XamarinApiNative.v1
{
	// Checks to see what resource ID a resource uses
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetResourceIdRequestDto : Facility.Core.ServiceDto<GetResourceIdRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetResourceIdRequestDto"/> class.
		/// </summary>
		public GetResourceIdRequestDto()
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
		public override bool IsEquivalentTo(GetResourceIdRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath;
		}
	}
}
