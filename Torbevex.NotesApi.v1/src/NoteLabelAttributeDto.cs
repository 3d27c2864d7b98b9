using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Definition of a label attribute.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteLabelAttributeDto : ServiceDto<NoteLabelAttributeDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteLabelAttributeDto"/> object.
		/// </summary>
		public NoteLabelAttributeDto()
		{
		}

		/// <summary>
		/// Gets or sets the <c>Name</c> field.
		/// </summary>
		public string? Name { get; set; }

		/// <summary>
		/// Gets or sets the <c>Type</c> field.
		/// </summary>
		public string? Type { get; set; }

		/// <summary>
		/// Gets or sets the <c>IsRequired</c> field.
		/// </summary>
		public bool? IsRequired { get; set; }

		/// <summary>
		/// Gets or sets the <c>Values</c> field.
		/// </summary>
		public IReadOnlyList<string>? Values { get; set; }

		/// <summary>
		/// Gets or sets the <c>ValidValues</c> field.
		/// </summary>
		public string? ValidValues { get; set; }

		/// <summary>
		/// Determines whether the two DTOs are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(NoteLabelAttributeDto other)
		{
			if (other == null)
				return false;

			if (Name != other.Name)
				return false;
			if (Type != other.Type)
				return false;
			if (IsRequired != other.IsRequired)
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(Values, other.Values))
				return false;
			if (ValidValues != other.ValidValues)
				return false;

			return true;
		}
	}
}
