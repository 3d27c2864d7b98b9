namespace Torbevex.XamarinApiNative.v1
{
	// Checks to see what licenses the user currently has
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	public sealed class CheckLicensesRequestDto : Facility.Core.ServiceDto<CheckLicensesRequestDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="CheckLicensesRequestDto"/> class.
		/// </summary>
		public CheckLicensesRequestDto()
		{
		}

		/// <summary>
		/// The commerce IDs for the products whose licenses should be checked
		/// </summary>
		public System.Collections.Generic.IReadOnlyList<string> CommerceIds { get; set; }

		/// <summary>
		/// Returns <c>true</c> if this DTO is equivalent to the other DTO.
		/// </summary>
		/// <returns><c>true</c> if the DTOs are equivalent; <c>false</c> if they differ or <paramref name="other"/> is <c>null</c>.</returns>
		public override bool IsEquivalentTo(CheckLicensesRequestDto other)
		{
			return other != null && Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(CommerceIds, other.CommerceIds);
		}
	}
}
