namespace Torbevex.XamarinApiNative.v1
{
	// Checks to see what licenses the user currently has
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class CheckLicensesResponseDto : Facility.Core.ServiceDto<CheckLicensesResponseDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="CheckLicensesResponseDto"/> class.
		/// </summary>
		public CheckLicensesResponseDto()
		{
		}

		/// <summary>
		/// The statuses that were determined for the provided commerce IDs
		/// </summary>
		public System.Collections.Generic.IReadOnlyList<LicenseStatusDto> Statuses { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(CheckLicensesResponseDto other)
		{
			return other != null && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Statuses, other.Statuses);
		}
	}
}
