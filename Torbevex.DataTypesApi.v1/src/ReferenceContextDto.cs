namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Identifies a Bible reference, along with the data type it belongs to.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ReferenceContextDto : global::Facility.Core.ServiceDto<ReferenceContextDto>
	{
		/// <summary>
		/// Pairs a data type with a reference. Either part may be null, and IsEquivalentTo compares
		/// each as a DTO, so two nulls match.
		/// </summary>
		public ReferenceContextDto()
		{
		}

		/// <summary>
		/// The data type of the reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.DataTypeIdDto DataType { get; set; }

		/// <summary>
		/// The requested reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceIdDto Reference { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(ReferenceContextDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(DataType, other.DataType) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Reference, other.Reference);
	}
}
