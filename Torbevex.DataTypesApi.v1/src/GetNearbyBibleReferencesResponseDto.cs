namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// A batch of Bible references surrounding a reference.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class GetNearbyBibleReferencesResponseDto : global::Facility.Core.ServiceDto<GetNearbyBibleReferencesResponseDto>
	{
		/// <summary>
		/// Items are in SortKey order. More says whether another page exists, and Next is the token
		/// to pass back as the request's Next to get it. Total is filled only when the request set
		/// TotalField, so a null Total means it was not asked for rather than zero.
		/// </summary>
		public GetNearbyBibleReferencesResponseDto()
		{
		}

		/// <summary>
		/// The references, sorted by their SortKey.
		/// </summary>
		public global::System.Collections.Generic.IReadOnlyList<global::Torbevex.DataTypesApi.v1.ReferenceDto> Items { get; set; }

		/// <summary>
		/// True if more references are available.
		/// </summary>
		public bool? More { get; set; }

		/// <summary>
		/// The total number of nearby references, if requested.
		/// </summary>
		public int? Total { get; set; }

		/// <summary>
		/// A continuation token to get the next part of the results.
		/// </summary>
		public string Next { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(GetNearbyBibleReferencesResponseDto other) =>
			other != null &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items) &&
			More == other.More &&
			Total == other.Total &&
			Next == other.Next;
	}
}
