namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// A Bible reference of some data type.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ReferenceDto : global::Facility.Core.ServiceDto<ReferenceDto>
	{
		/// <summary>
		/// Any property may be null, depending on the data type and settings. At most the matching
		/// one of Bible, Morph or Lemma is expected for a given data type prefix. StartSortKey and
		/// PastEndSortKey bound a half-open range: the end key is just past the last point, so a
		/// range is empty when the two keys are equal. Sort keys compare byte by byte in
		/// IsEquivalentTo, not by reference. NarrowSuperset is itself a ReferenceDto, so
		/// equivalence recurses through it; a long chain makes that comparison deep.
		/// </summary>
		public ReferenceDto()
		{
		}

		/// <summary>
		/// The raw canonical reference, for passing to other service methods such as parseRefs and createUri.
		/// </summary>
		public string Raw { get; set; }

		/// <summary>
		/// The references canonical URI.
		/// </summary>
		public string Uri { get; set; }

		/// <summary>
		/// The data type of the reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.DataTypeDto DataType { get; set; }

		/// <summary>
		/// The rendered reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.RenderedReferenceDto Rendered { get; set; }

		/// <summary>
		/// The reference expanded to include a full range of one or more books, chapters, or verses.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceRangeDto Range { get; set; }

		/// <summary>
		/// A sort key for the reference.
		/// </summary>
		public byte[] SortKey { get; set; }

		/// <summary>
		/// A sort key for the beginning of the entire reference range.
		/// </summary>
		public byte[] StartSortKey { get; set; }

		/// <summary>
		/// A sort key for the point immediately after the entire reference range.
		/// </summary>
		public byte[] PastEndSortKey { get; set; }

		/// <summary>
		/// Unparsed Bible details, returned for "bible:" data type references.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.BibleReferenceDto Bible { get; set; }

		/// <summary>
		/// Unparsed word morphology information, returned for "morph:" data type references.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.MorphReferenceDto Morph { get; set; }

		/// <summary>
		/// Unparsed word lemma information, returned for "gram:" data type references.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.LemmaReferenceDto Lemma { get; set; }

		/// <summary>
		/// A narrow logical mapping of an original reference.
		/// </summary>
		public global::Torbevex.DataTypesApi.v1.ReferenceDto NarrowSuperset { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(ReferenceDto other) =>
			other != null &&
			Raw == other.Raw &&
			Uri == other.Uri &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(DataType, other.DataType) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Rendered, other.Rendered) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Range, other.Range) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentBytes(SortKey, other.SortKey) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentBytes(StartSortKey, other.StartSortKey) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentBytes(PastEndSortKey, other.PastEndSortKey) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Bible, other.Bible) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Morph, other.Morph) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Lemma, other.Lemma) &&
			global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(NarrowSuperset, other.NarrowSuperset);
	}
}
