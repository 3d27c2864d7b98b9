namespace Torbevex.XamarinApiNative.v1
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class LicenseStatusDto : Facility.Core.ServiceDto<LicenseStatusDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="LicenseStatusDto"/> class.
		/// </summary>
		public LicenseStatusDto()
		{
		}

		/// <summary>
		/// The Commerce Id of the product for which the license status refers
		/// </summary>
		public string CommerceId { get; set; }

		/// <summary>
		/// Flag indicating whether or not the product is unlocked for the user
		/// </summary>
		public bool? IsUnlocked { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(LicenseStatusDto other)
		{
			return other != null && CommerceId == other.CommerceId && IsUnlocked == other.IsUnlocked;
		}
	}
}
