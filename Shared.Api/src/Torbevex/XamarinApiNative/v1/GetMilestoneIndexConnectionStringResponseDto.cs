namespace Torbevex.XamarinApiNative.v1
{
	// Gets Milestone connection string from resource file
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetMilestoneIndexConnectionStringResponseDto : Facility.Core.ServiceDto<GetMilestoneIndexConnectionStringResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetMilestoneIndexConnectionStringResponseDto"/> class.
		/// </summary>
		public GetMilestoneIndexConnectionStringResponseDto()
		{
		}

		/// <summary>
		/// Returns substring of connection string.
		/// </summary>
		public string MilestoneIndexConnectionString { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetMilestoneIndexConnectionStringResponseDto other)
		{
			return other != null && MilestoneIndexConnectionString == other.MilestoneIndexConnectionString;
		}
	}
}
