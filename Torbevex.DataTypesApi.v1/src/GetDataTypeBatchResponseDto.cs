namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The data types.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetDataTypeBatchResponseDto : global::Facility.Core.ServiceDto<GetDataTypeBatchResponseDto>
	{
		/// <summary>
		/// Each entry in Results is a ServiceResult, so one failed item carries its own error
		/// without failing the batch. The position of each result matches the position of its item
		/// in the request, so callers pair them by index.
		/// </summary>
		public GetDataTypeBatchResponseDto()
		{
		}

		/// <summary>
		/// The results in the same order as the requested items.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Facility.Core.ServiceResult<global::Torbevex.DataTypesApi.v1.DataTypeDto>> Results { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetDataTypeBatchResponseDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
	}
}
