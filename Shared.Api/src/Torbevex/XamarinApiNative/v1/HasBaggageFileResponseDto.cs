namespace Torbevex.XamarinApiNative.v1
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class HasBaggageFileResponseDto : Facility.Core.ServiceDto<HasBaggageFileResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="HasBaggageFileResponseDto"/> class.
		/// </summary>
		public HasBaggageFileResponseDto()
		{
		}

		/// <summary>
		/// <c>true</c> if the baggage file exists.
		/// </summary>
		public bool? HasBaggageFile { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(HasBaggageFileResponseDto other)
		{
			return other != null && HasBaggageFile == other.HasBaggageFile;
		}
	}
}
