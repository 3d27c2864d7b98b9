namespace Torbevex.XamarinApiNative.v1
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class HasBaggageFileRequestDto : Facility.Core.ServiceDto<HasBaggageFileRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="HasBaggageFileRequestDto"/> class.
		/// </summary>
		public HasBaggageFileRequestDto()
		{
		}

		/// <summary>
		/// Full path to the resource file.
		/// </summary>
		public string ResourceFilePath { get; set; }

		/// <summary>
		/// Full path to the baggage file.
		/// </summary>
		public string BaggageFilePath { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(HasBaggageFileRequestDto other)
		{
			return other != null && ResourceFilePath == other.ResourceFilePath && BaggageFilePath == other.BaggageFilePath;
		}
	}
}
