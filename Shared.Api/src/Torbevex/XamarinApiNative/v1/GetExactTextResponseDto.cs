namespace Torbevex.XamarinApiNative.v1
{
	// The actual plain text that is stored in the resource for the specified range
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class GetExactTextResponseDto : Facility.Core.ServiceDto<GetExactTextResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="GetExactTextResponseDto"/> class.
		/// </summary>
		public GetExactTextResponseDto()
		{
		}

		/// <summary>
		/// The requested text from the resource.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(GetExactTextResponseDto other)
		{
			return other != null && Text == other.Text;
		}
	}
}
