namespace Torbevex.XamarinApiNative.v1
{
	// Checks to see what resource version a resource uses
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetResourceVersionRequestDto : Facility.Core.ServiceDto<GetResourceVersionRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetResourceVersionRequestDto"/> class.
		/// </summary>
		public GetResourceVersionRequestDto()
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
		public override bool IsEquivalentTo(GetResourceVersionRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath;
		}
	}
}
