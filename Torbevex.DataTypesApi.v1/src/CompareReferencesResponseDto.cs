using System.Collections.Generic;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents the response to comparing two lists of references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CompareReferencesResponseDto : global::Facility.Core.ServiceDto<CompareReferencesResponseDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="CompareReferencesResponseDto"/>.
		/// </summary>
		public CompareReferencesResponseDto()
		{
		}

		/// <summary>
		/// Comparisons.
		/// </summary>
		public IReadOnlyList<ReferenceComparisonDto> Items { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(CompareReferencesResponseDto other)
		{
			// Equivalence depends on Items alone, compared element by element in order; two null
			// lists are equivalent.
			return other != null
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}
}
