namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Unparsed word morphology information, returned for "morph:" data type references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class MorphReferenceDto : global::Facility.Core.ServiceDto<MorphReferenceDto>
	{
		/// <summary>
		/// IsFunctionWord is nullable; null means the value was not returned, which happens when
		/// the matching settings field did not ask for it, so it is not the same as false.
		/// </summary>
		public MorphReferenceDto()
		{
		}

		/// <summary>
		/// For Hebrew, true if this is a proclitic conjunction.
		/// </summary>
		public bool? IsFunctionWord { get; set; }

		/// <summary>
		/// Implementation of <see cref="global::Facility.Core.IServiceDataUtility" />.<see cref="global::Facility.Core.ServiceDto.IsEquivalentTo" />.
		/// </summary>
		public override bool IsEquivalentTo(MorphReferenceDto other) =>
			other != null &&
			IsFunctionWord == other.IsFunctionWord;
	}
}
