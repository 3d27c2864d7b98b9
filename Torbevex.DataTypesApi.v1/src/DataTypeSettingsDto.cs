namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents settings used when converting data type or to return reference form data.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class DataTypeSettingsDto : global::Facility.Core.ServiceDto<DataTypeSettingsDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="DataTypeSettingsDto"/>.
		/// </summary>
		public DataTypeSettingsDto()
		{
		}

		/// <summary>
		/// Rendered data type settings.
		/// </summary>
		public RenderedDataTypeSettingsDto RenderedSettings { get; set; }

		/// <summary>
		/// Whether to include traits.
		/// </summary>
		public bool? TraitsField { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(DataTypeSettingsDto other)
		{
			// A null TraitsField differs from false here, so such requests are not equivalent even
			// if the service treats them alike.
			return other != null
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(RenderedSettings, other.RenderedSettings)
			    && TraitsField == other.TraitsField;
		}
	}
}
