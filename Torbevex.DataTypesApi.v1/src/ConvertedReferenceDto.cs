using System.Collections.Generic;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents a converted reference.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ConvertedReferenceDto : global::Facility.Core.ServiceDto<ConvertedReferenceDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="ConvertedReferenceDto"/>.
		/// </summary>
		public ConvertedReferenceDto()
		{
		}

		/// <summary>
		/// Converted references.
		/// </summary>
		public IReadOnlyList<ReferenceDto> References { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(ConvertedReferenceDto other)
		{
			// The converted references are compared element by element in list order, so equal
			// sets in a different order are not equivalent.
			return other != null
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(References, other.References);
		}
	}
}
