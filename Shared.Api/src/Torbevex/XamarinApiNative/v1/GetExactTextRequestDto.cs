namespace Torbevex.XamarinApiNative.v1
{
	// The actual plain text that is stored in the resource for the specified range
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetExactTextRequestDto : Facility.Core.ServiceDto<GetExactTextRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetExactTextRequestDto"/> class.
		/// </summary>
		public GetExactTextRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// The article to look in.
		/// </summary>
		public int? Article { get; set; }

		/// <summary>
		/// The beginning of the range to return.
		/// </summary>
		public int? Start { get; set; }

		/// <summary>
		/// The end of the range to retrieve. One past the end.
		/// </summary>
		public int? End { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetExactTextRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && Article == other.Article && Start == other.Start && End == other.End;
		}
	}
}
