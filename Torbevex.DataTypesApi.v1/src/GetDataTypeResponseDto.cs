namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Contains the requested data type.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetDataTypeResponseDto : global::Facility.Core.ServiceDto<GetDataTypeResponseDto>
	{
		/// <summary>
		/// DataType may be null; IsEquivalentTo compares it as a DTO, field by field, so two
		/// responses with separately built but equal data types count as equivalent.
		/// </summary>
		public GetDataTypeResponseDto()
		{
		}

		/// <summary>
		/// The data type.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.DataTypeDto DataType { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetDataTypeResponseDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(DataType, other.DataType);
	}
}
