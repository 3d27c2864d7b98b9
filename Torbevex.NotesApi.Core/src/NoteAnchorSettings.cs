using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Which text-range lookup fields to fill on returned anchors.
	/// </summary>
	public sealed class NoteAnchorSettings
	{
		public bool TextRangeTargetFields { get; set; }

		public bool TextRangeReferenceField { get; set; }

		public static NoteAnchorSettings FromDto(NoteAnchorSettingsDto dto) => new NoteAnchorSettings
		{
			TextRangeTargetFields = dto?.TextRange?.TargetFields ?? false,
			TextRangeReferenceField = dto?.TextRange?.ReferenceField ?? false,
		};
	}
}
