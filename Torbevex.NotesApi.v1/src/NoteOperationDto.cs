using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Represents a note with fields to set, and keys of anchors, tags, and styles to be added or removed.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed class NoteOperationDto : ServiceDto<NoteOperationDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteOperationDto"/> object.
		/// </summary>
		public NoteOperationDto()
		{
		}

		/// <summary>
		/// Gets or sets the <c>Note</c> field.
		/// </summary>
		public NoteDto? Note { get; set; }

		/// <summary>
		/// Gets or sets the <c>FieldsToSet</c> field.
		/// </summary>
		public IReadOnlyList<NoteField>? FieldsToSet { get; set; }

		/// <summary>
		/// Gets or sets the <c>AnchorsToAdd</c> field.
		/// </summary>
		public IReadOnlyList<NoteAnchorDto>? AnchorsToAdd { get; set; }

		/// <summary>
		/// Gets or sets the <c>AnchorsToRemove</c> field.
		/// </summary>
		public IReadOnlyList<NoteAnchorDto>? AnchorsToRemove { get; set; }

		/// <summary>
		/// Gets or sets the <c>TagsToAdd</c> field.
		/// </summary>
		public IReadOnlyList<NoteTagDto>? TagsToAdd { get; set; }

		/// <summary>
		/// Gets or sets the <c>TagsToRemove</c> field.
		/// </summary>
		public IReadOnlyList<NoteTagDto>? TagsToRemove { get; set; }

		/// <summary>
		/// Gets or sets the <c>StyleToApply</c> field.
		/// </summary>
		public NoteStyleDto? StyleToApply { get; set; }

		/// <summary>
		/// Gets or sets the <c>Move</c> field.
		/// </summary>
		public NoteMoveOperationDto? Move { get; set; }

		/// <summary>
		/// Determines whether the two DTOs are equivalent.
		/// </summary>
		public override bool IsEquivalentTo(NoteOperationDto other)
		{
			if (other == null)
				return false;

			if (!ServiceDataUtility.AreEquivalentDtos(Note, other.Note))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(FieldsToSet, other.FieldsToSet))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(AnchorsToAdd, other.AnchorsToAdd))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(AnchorsToRemove, other.AnchorsToRemove))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(TagsToAdd, other.TagsToAdd))
				return false;
			if (!ServiceDataUtility.AreEquivalentFieldValues(TagsToRemove, other.TagsToRemove))
				return false;
			if (!ServiceDataUtility.AreEquivalentDtos(StyleToApply, other.StyleToApply))
				return false;
			if (!ServiceDataUtility.AreEquivalentDtos(Move, other.Move))
				return false;

			return true;
		}
	}
}
