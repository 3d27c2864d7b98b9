namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Contains the requested references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetReferenceBatchResponseDto : global::Facility.Core.ServiceDto<GetReferenceBatchResponseDto>
	{
		/// <summary>
		/// Results line up by index with the request's Items. Each is a ServiceResult, so one bad
		/// reference yields an error in its own slot while the others still carry values.
		/// </summary>
		public GetReferenceBatchResponseDto()
		{
		}

		/// <summary>
		/// The results in the same order as the requested items.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Facility.Core.ServiceResult<global::Torbevex.DataTypesApi.v1.ReferenceDto>> Results { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetReferenceBatchResponseDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
	}
}
