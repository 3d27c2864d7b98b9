using System.Collections.Generic;

namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Represents a request to convert list of references.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class ConvertReferencesRequestDto : global::Facility.Core.ServiceDto<ConvertReferencesRequestDto>
	{
		/// <summary>
		/// Creates an instance of <see cref="ConvertReferencesRequestDto"/>.
		/// </summary>
		public ConvertReferencesRequestDto()
		{
		}

		/// <summary>
		/// References.
		/// </summary>
		public IReadOnlyList<ReferenceIdDto> Items { get; set; }

		/// <summary>
		/// Data types.
		/// </summary>
		public IReadOnlyList<DataTypeIdDto> DataTypes { get; set; }

		/// <summary>
		/// Settings to apply when converting references.
		/// </summary>
		public ReferenceSettingsDto Settings { get; set; }

		/// <summary>
		/// Whether results are to be returned (instead of errors).
		/// </summary>
		public bool? ResultsField { get; set; }

		/// <summary>
		/// Tests whether this DTO is equivalent to another.
		/// </summary>
		public override bool IsEquivalentTo(ConvertReferencesRequestDto other)
		{
			// ResultsField is a nullable flag, so null and false are distinct here even if the
			// service treats them alike; the lists are compared in order.
			return other != null
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items)
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentFieldValues(DataTypes, other.DataTypes)
			    && global::Facility.Core.ServiceDataUtility.AreEquivalentDtos(Settings, other.Settings)
			    && ResultsField == other.ResultsField;
		}
	}
}
