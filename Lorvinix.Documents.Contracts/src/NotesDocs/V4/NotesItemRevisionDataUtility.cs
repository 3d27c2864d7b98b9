using System.Linq;
using Libronix.Utility;
using Lorvinix.Documents.Contracts.NotesDocs.V3;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public static class NotesItemRevisionDataUtility
	{
		/// <summary>
		/// Builds the lightweight id used to request or report a revision, noting whether the data
		/// needs the newer format.
		/// </summary>
		public static NotesItemRevisionId GetRevisionId(this NotesItemRevisionData data)
		{
			return new NotesItemRevisionId
			{
				Id = data.Id,
				Revision = data.Revision,
				HasV3Data = data.HasV3Data()
			};
		}

		/// <summary>
		/// True if data contains non-null fields that are only known to CPeer5 and later.
		/// For example, it may contain wikipedia notes or notes with more than one attachment point.
		/// 
		/// Other changes, like setting the user title of a hard disk note or changing the mjtext ref version,
		/// do not make CPeer5 notes because these changes can be made in CPeer4 and the data
		/// will still have a CPeer4-valid representation.
		/// </summary>
		public static bool HasV3Data(this NotesItemRevisionData data)
		{
			// Labels, tags or two or more attachment points always mean newer data; only after
			// ruling those out does a Wikipedia attachment still need checking.
			if (data.Labels == null &&
				data.Tags == null &&
				!data.AttachmentPoints.EmptyIfNull().CountIsAtLeast(2))
			{
				return data.AttachmentPoints.EmptyIfNull().Any(attachmentPoint => attachmentPoint.Kind == NotesItemKind.Wikipedia);
			}
			else
			{
				return true;
			}
		}
	}
}
