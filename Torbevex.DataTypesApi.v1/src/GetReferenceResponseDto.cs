namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Contains the requested reference.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetReferenceResponseDto : global::Facility.Core.ServiceDto<GetReferenceResponseDto>
	{
		/// <summary>
		/// Reference may be null. Equivalence compares it as a whole DTO, which in turn compares
		/// its nested data type, rendering, range and sort keys.
		/// </summary>
		public GetReferenceResponseDto()
		{
		}

		/// <summary>
		/// The reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceDto Reference { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetReferenceResponseDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Reference, other.Reference);
	}
}
