namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Contains information about the relationship between two references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ReferenceComparisonDto : global::Facility.Core.ServiceDto<ReferenceComparisonDto>
	{
		/// <summary>
		/// All five flags describe the first reference against the second and are nullable; a flag
		/// is returned only when its matching settings field asked for it, so null is not false.
		/// IsEqual, IsSubset and IsSuperset are separate values, and this type does not keep them
		/// consistent.
		/// </summary>
		public ReferenceComparisonDto()
		{
		}

		/// <summary>
		/// True if the first reference intersects the second reference.
		/// </summary>
		public bool? Intersects { get; set; }

		/// <summary>
		/// True if the first reference is a narrower superset of the second reference, such as the fine logical mapping of an original reference.
		/// </summary>
		public bool? Narrow { get; set; }

		/// <summary>
		/// True if the first reference is identical to the second reference.
		/// </summary>
		public bool? IsEqual { get; set; }

		/// <summary>
		/// True if the first reference is fully enclosed by the second reference.
		/// </summary>
		public bool? IsSubset { get; set; }

		/// <summary>
		/// True if the first reference fully encloses the second reference.
		/// </summary>
		public bool? IsSuperset { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(ReferenceComparisonDto other) =>
			other != null &&
			Intersects == other.Intersects &&
			Narrow == other.Narrow &&
			IsEqual == other.IsEqual &&
			IsSubset == other.IsSubset &&
			IsSuperset == other.IsSuperset;
	}
}
