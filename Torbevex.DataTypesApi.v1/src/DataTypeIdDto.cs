namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents a reference to a data type.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class DataTypeIdDto : global::Facility.Core.ServiceDto<DataTypeIdDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="DataTypeIdDto"/>.
		/// </summary>
		public DataTypeIdDto()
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
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(DataTypeIdDto other)
		{
			// Both Name and Alias take part, so an id given by name never equals one given only by
			// alias, even for the same data type.
			return other != null
			    && Name == other.Name
			    && Alias == other.Alias;
		}
	}
}
