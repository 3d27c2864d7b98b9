namespace Torbevex.XamarinApiNative.v1
{
	// Gets Milestone connection string from resource file
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetMilestoneIndexConnectionStringRequestDto : Facility.Core.ServiceDto<GetMilestoneIndexConnectionStringRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetMilestoneIndexConnectionStringRequestDto"/> class.
		/// </summary>
		public GetMilestoneIndexConnectionStringRequestDto()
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
		public override bool IsEquivalentTo(GetMilestoneIndexConnectionStringRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath;
		}
	}
}
