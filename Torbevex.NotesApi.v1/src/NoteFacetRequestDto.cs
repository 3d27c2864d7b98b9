using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Include within a note query to ask for a faceted search response as well.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteFacetRequestDto : Facility.Core.ServiceDto<NoteFacetRequestDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NoteFacetRequestDto()
		{
		}

		/// <summary>
		/// Indicates which indexed field to compute a faceted search response for.
		/// </summary>
		public NoteFacetField? Field { get; set; }

		/// <summary>
		/// Indicates how many distinct terms (values) of this indexed field should be returned, or omit to use a default limit.
		/// </summary>
		public int? TermLimit { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NoteFacetRequestDto other)
		{
			// A null TermLimit, meaning the default limit, is not equivalent to an explicit limit,
			// even if it equals that default. Two requests with a null Field are equivalent.
			return other != null &&
				Field == other.Field &&
				TermLimit == other.TermLimit;
		}
	}
}
