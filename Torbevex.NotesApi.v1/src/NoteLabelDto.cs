using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Represents a label.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteLabelDto : ServiceDto<NoteLabelDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteLabelDto"/> object.
		/// </summary>
		public NoteLabelDto()
		{
		}

		/// <summary>
		/// Gets or sets the <c>Name</c> field.
		/// </summary>
		public string? Name { get; set; }

		/// <summary>
		/// Gets or sets the <c>Attributes</c> field.
		/// </summary>
		public IReadOnlyList<NoteLabelAttributeDto>? Attributes { get; set; }

		/// <summary>
		/// Determines whether the two DTOs are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(NoteLabelDto other)
		{
			if (other == null)
				return false;

			if (Name != other.Name)
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(Attributes, other.Attributes))
				return false;

			return true;
		}
	}
}
