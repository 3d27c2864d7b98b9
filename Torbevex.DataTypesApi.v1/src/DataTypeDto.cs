using System.Collections.Generic;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents a data type.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class DataTypeDto : global::Facility.Core.ServiceDto<DataTypeDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="DataTypeDto"/>.
		/// </summary>
		public DataTypeDto()
		{
		}

		/// <summary>
		/// The well-known name of the data type.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// A shorter alias for the data type name.
		/// </summary>
		public string Alias { get; set; }

		/// <summary>
		/// Value information.
		/// </summary>
		public RenderedDataTypeDto Rendered { get; set; }

		/// <summary>
		/// Data type traits.
		/// </summary>
		public IReadOnlyList<DataTypeTrait> Traits { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(DataTypeDto other)
		{
			// Name and Alias are compared with ordinal string equality, and Traits in list order,
			// so the same traits in another order make two data types differ.
			return other != null
			    && Name == other.Name
			    && Alias == other.Alias
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Rendered, other.Rendered)
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Traits, other.Traits);
		}
	}
}
