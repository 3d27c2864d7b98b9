using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Indicates a filter to apply based on a faceted search field.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteFacetFilterDto : Facility.Core.ServiceDto<NoteFacetFilterDto>
	{
		/// <summary>
		/// Creates an instance of the data transfer object.
		/// </summary>
		public NoteFacetFilterDto()
		{
		}

		/// <summary>
		/// The field to filter by.
		/// </summary>
		public NoteFacetField? Field { get; set; }

		/// <summary>
		/// Filters notes by the specified value.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// Filters notes by the specified list of values.
		/// </summary>
		public IReadOnlyList<string> Values { get; set; }

		/// <summary>
		/// Returns true if the two data transfer objects are equivalent.
		/// </summary>
		/// <param name="other">The other data transfer object.</param>
		/// <remarks>Unlike ==, this method returns false if the other instance is null.</remarks>
		public override bool IsEquivalentTo(NoteFacetFilterDto other)
		{
			// Field compares case-insensitively through NoteFacetField, but Value compares
			// ordinally and case-sensitively. Value and Values are both compared, so a filter with
			// Value "x" is not equivalent to one with Values ["x"].
			return other != null &&
				Field == other.Field &&
				Value == other.Value &&
				Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Values, other.Values);
		}
	}
}
