namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The request for getting references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetReferenceBatchRequestDto : global::Facility.Core.ServiceDto<GetReferenceBatchRequestDto>
	{
		/// <summary>
		/// Items pairs each data type with a reference; one Settings value applies to every
		/// returned reference. Item order matters both for equivalence and because the response
		/// results follow the same order.
		/// </summary>
		public GetReferenceBatchRequestDto()
		{
		}

		/// <summary>
		/// The data types and references to get.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.DataTypesApi.v1.ReferenceIdDto> Items { get; set; }

		/// <summary>
		/// The settings for returned references.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceSettingsDto Settings { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetReferenceBatchRequestDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings);
	}
}
