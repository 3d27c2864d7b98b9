namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// The request for getting nearby Bible references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetNearbyBibleReferencesRequestDto : global::Facility.Core.ServiceDto<GetNearbyBibleReferencesRequestDto>
	{
		/// <summary>
		/// Both Kind and Kinds exist, one value and a list; this type does not enforce any rule
		/// between them, so either, both or neither may be set. Paging can come from Skip, from
		/// Next or from both, and Limit bounds each page. Kinds is compared by position, so the
		/// same kinds in another order make the request not equivalent. Next and the other strings
		/// compare case-sensitively.
		/// </summary>
		public GetNearbyBibleReferencesRequestDto()
		{
		}

		/// <summary>
		/// The requested Bible reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceIdDto Item { get; set; }

		/// <summary>
		/// The sort order of the references.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.NearbyBibleReferenceKind? Kind { get; set; }

		/// <summary>
		/// The maximum number of references to return.
		/// </summary>
		public int? Limit { get; set; }

		/// <summary>
		/// Include the total number of nearby references.
		/// </summary>
		public bool? TotalField { get; set; }

		/// <summary>
		/// The settings for each returned reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceSettingsDto Settings { get; set; }

		/// <summary>
		/// The continuation token to get the next part of the results.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// The data type of the requested reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.DataTypeIdDto DataType { get; set; }

		/// <summary>
		/// The number of references to skip when retrieving results.
		/// </summary>
		public int? Skip { get; set; }

		/// <summary>
		/// The sort orders of the references.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.DataTypesApi.v1.NearbyBibleReferenceKind> Kinds { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetNearbyBibleReferencesRequestDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Item, other.Item) &&
			Kind == other.Kind &&
			Limit == other.Limit &&
			TotalField == other.TotalField &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings) &&
			Next == other.Next &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(DataType, other.DataType) &&
			Skip == other.Skip &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Kinds, other.Kinds);
	}
}
