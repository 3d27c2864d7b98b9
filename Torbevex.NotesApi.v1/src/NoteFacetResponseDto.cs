using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Includes faceted search results when appropriate for a note query.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteFacetResponseDto : Facility.Core.ServiceDto<NoteFacetResponseDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NoteFacetResponseDto()
		{
		}

		/// <summary>
		/// Indicates which indexed field these counts correspond to.
		/// </summary>
		public NoteFacetField? Field { get; set; }

		/// <summary>
		/// A text label describing what is counted in this group.
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// A list of counted values.
		/// </summary>
		public IReadOnlyList<NoteFacetTermDto> Terms { get; set; }

		/// <summary>
		/// Whether additional terms matched but were not returned because of applicable limits.
		/// </summary>
		public bool? More { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NoteFacetResponseDto other)
		{
			// Terms are compared through AreEquivalentFieldValues rather than ==, which on an
			// IReadOnlyList compares references only. A null More is not equivalent to false, and
			// Label compares case-sensitively while Field does not.
			return other != null &&
				Field == other.Field &&
				Label == other.Label &&
				Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Terms, other.Terms) &&
				More == other.More;
		}
	}
}
