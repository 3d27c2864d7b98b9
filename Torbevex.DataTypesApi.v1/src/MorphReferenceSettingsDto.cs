namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Settings for returning morphological references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MorphReferenceSettingsDto : global::Facility.Core.ServiceDto<MorphReferenceSettingsDto>
	{
		/// <summary>
		/// Setting IsFunctionWordField to true asks for MorphReferenceDto.IsFunctionWord. Null or
		/// false both leave that field out, yet the two differ for IsEquivalentTo.
		/// </summary>
		public MorphReferenceSettingsDto()
		{
		}

		/// <summary>
		/// True to get the isFunctionWord field.
		/// </summary>
		public bool? IsFunctionWordField { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(MorphReferenceSettingsDto other) =>
			other != null &&
			IsFunctionWordField == other.IsFunctionWordField;
	}
}
