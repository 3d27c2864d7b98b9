using System.Linq;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Represents a term and count from a faceted search response.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteFacetTermDto : Facility.Core.ServiceDto<NoteFacetTermDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NoteFacetTermDto()
		{
		}

		/// <summary>
		/// Identifies a unique value for the field, such as "Genesis" for the anchorBibleBook field.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// A text label describing this term, such as "Genesis" for the "101" anchorBibleBook value.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// How many notes contain this term.
		/// </summary>
		public int? Count { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NoteFacetTermDto other)
		{
			// Value and Label compare ordinally and case-sensitively, so "genesis" and "Genesis"
			// differ. A null Count differs from 0, and terms with the same Value but different
			// labels are not equivalent.
			return other != null &&
				Value == other.Value &&
				Label == other.Label &&
				Count == other.Count;
		}
	}
}
