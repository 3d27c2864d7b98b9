using System.Collections.Generic;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents the response to converting a list of references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ConvertReferencesResponseDto : global::Facility.Core.ServiceDto<ConvertReferencesResponseDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="ConvertReferencesResponseDto"/>.
		/// </summary>
		public ConvertReferencesResponseDto()
		{
		}

		/// <summary>
		/// Conversions.
		/// </summary>
		public IReadOnlyList<ConvertedReferenceDto> Items { get; set; }

		/// <summary>
		/// Results (in place of errors if requested).
		/// </summary>
		public IReadOnlyList<global::Facility.Core.ServiceResult<ConvertedReferenceDto>> Results { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(ConvertReferencesResponseDto other)
		{
			// Items and Results are compared independently, so a response carrying only Results is
			// equivalent only to another with null Items and matching results.
			return other != null
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items)
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}
}
