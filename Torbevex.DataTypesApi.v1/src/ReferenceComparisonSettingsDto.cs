namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Settings for returning reference comparison information.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ReferenceComparisonSettingsDto : global::Facility.Core.ServiceDto<ReferenceComparisonSettingsDto>
	{
		/// <summary>
		/// Each true value asks for the matching flag in ReferenceComparisonDto; null and false
		/// both omit it. Equivalence compares each nullable value directly, so null and false make
		/// two settings objects not equivalent.
		/// </summary>
		public ReferenceComparisonSettingsDto()
		{
		}

		/// <summary>
		/// True to get the intersects field.
		/// </summary>
		public bool? IntersectsField { get; set; }

		/// <summary>
		/// True to get the narrow field.
		/// </summary>
		public bool? NarrowField { get; set; }

		/// <summary>
		/// True to get the isEqual field.
		/// </summary>
		public bool? IsEqualField { get; set; }

		/// <summary>
		/// True to get the isSubset field.
		/// </summary>
		public bool? IsSubsetField { get; set; }

		/// <summary>
		/// True to get the isSuperset field.
		/// </summary>
		public bool? IsSupersetField { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(ReferenceComparisonSettingsDto other) =>
			other != null &&
			IntersectsField == other.IntersectsField &&
			NarrowField == other.NarrowField &&
			IsEqualField == other.IsEqualField &&
			IsSubsetField == other.IsSubsetField &&
			IsSupersetField == other.IsSupersetField;
	}
}
