using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Response for get all note labels.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteLabelsDto : ServiceDto<NoteLabelsDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteLabelsDto"/> object.
		/// </summary>
		public NoteLabelsDto()
		{
		}

		/// <summary>
		/// Gets or sets the <c>Items</c> field.
		/// The list of items in the collection.
		/// </summary>
		public IReadOnlyList<NoteLabelDto>? Items { get; set; }

		/// <summary>
		/// Determines whether the two DTOs are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(NoteLabelsDto other)
		{
			if (other == null)
				return false;

			if (!ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items))
				return false;

			return true;
		}
	}
}
