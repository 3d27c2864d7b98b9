namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The request for getting data types.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetDataTypeBatchRequestDto : global::Facility.Core.ServiceDto<GetDataTypeBatchRequestDto>
	{
		/// <summary>
		/// The parameterless constructor lets the JSON serializer build the request before filling
		/// properties. Items and Settings may stay null; IsEquivalentTo treats two null lists or
		/// two null settings as equal and compares list items in order, so the same items in
		/// another order are not equivalent.
		/// </summary>
		public GetDataTypeBatchRequestDto()
		{
		}

		/// <summary>
		/// The data types to get.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.DataTypesApi.v1.DataTypeIdDto> Items { get; set; }

		/// <summary>
		/// The settings for getting the data types.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.DataTypeSettingsDto Settings { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetDataTypeBatchRequestDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings);
	}
}
