using System.Collections.Generic;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents a request to compare two lists of references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class CompareReferencesRequestDto : global::Facility.Core.ServiceDto<CompareReferencesRequestDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="CompareReferencesRequestDto"/>.
		/// </summary>
		public CompareReferencesRequestDto()
		{
		}

		/// <summary>
		/// References.
		/// </summary>
		public IReadOnlyList<ReferenceIdDto> Firsts { get; set; }

		/// <summary>
		/// References.
		/// </summary>
		public IReadOnlyList<ReferenceIdDto> Seconds { get; set; }

		/// <summary>
		/// Settings to apply when comparing references.
		/// </summary>
		public ReferenceComparisonSettingsDto Settings { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(CompareReferencesRequestDto other)
		{
			// The two lists are compared by value and in order, so the same references in a
			// different order make the requests unequal; the settings are compared as nested DTOs.
			return other != null
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Firsts, other.Firsts)
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Seconds, other.Seconds)
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings);
		}
	}
}
