/*
 * Maps sync item DTOs to and from their typed payloads. The kind parsed from an item's Id picks
 * which single payload property GetContent reads and SetContent writes, so Id must be set and
 * parseable before either is called. GetDocKind groups item kinds into note and notebook
 * documents.
 */
using System;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Provides misc. helper functions for sync item DTOs.
	/// </summary>
	public static class SyncItemUtility
	{
		/// <summary>
		/// Id is parsed again on every call; GetContent and SetContent each rely on it.
		/// </summary>
		public static SyncId GetSyncId(this SyncItemDto item) => SyncId.Parse(item.Id);

		/// <summary>
		/// The eight listed note kinds map to Note and NotebookHeading to Notebook, so NoteTags
		/// gives Note. Any other value, such as an unlisted number cast to the enum, throws.
		/// </summary>
		public static SyncDocKind GetDocKind(SyncItemKind itemKind)
		{
			switch (itemKind)
			{
			case SyncItemKind.NoteHeading:
			case SyncItemKind.NoteContent:
			case SyncItemKind.NoteStyle:
			case SyncItemKind.NoteAnchors:
			case SyncItemKind.NoteTags:
			case SyncItemKind.NotePlacement:
			case SyncItemKind.NoteLabels:
			case SyncItemKind.NoteClipping:
				return SyncDocKind.Note;
			case SyncItemKind.NotebookHeading:
				return SyncDocKind.Notebook;
			default:
				throw new ArgumentOutOfRangeException(nameof(itemKind), itemKind, null);
			}
		}

		/// <summary>
		/// Only the property matching the Id's kind is read; other payload properties are ignored
		/// even if set.
		/// </summary>
		public static Facility.Core.ServiceDto GetContent(this SyncItemDto item)
		{
			switch (GetSyncId(item).Kind)
			{
			case SyncItemKind.NoteHeading:
				return item.NoteHeading;
			case SyncItemKind.NoteContent:
				return item.NoteContent;
			case SyncItemKind.NoteStyle:
				return item.NoteStyle;
			case SyncItemKind.NoteAnchors:
				return item.NoteAnchors;
			case SyncItemKind.NoteTags:
				return item.NoteTags;
			case SyncItemKind.NotePlacement:
				return item.NotePlacement;
			case SyncItemKind.NoteLabels:
				return item.NoteLabels;
			case SyncItemKind.NoteClipping:
				return item.NoteClipping;
			case SyncItemKind.NotebookHeading:
				return item.NotebookHeading;
			default:
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// The content's type must match the Id's kind: a NoteContentDto passed for an item whose
		/// kind is NoteTags throws InvalidCastException. Null content clears that property. The
		/// same item is returned so calls can chain.
		/// </summary>
		public static SyncItemDto SetContent(this SyncItemDto item, Facility.Core.ServiceDto content)
		{
			switch (GetSyncId(item).Kind)
			{
			case SyncItemKind.NoteHeading:
				item.NoteHeading = (NoteHeadingDto) content;
				break;
			case SyncItemKind.NoteContent:
				item.NoteContent = (NoteContentDto) content;
				break;
			case SyncItemKind.NoteStyle:
				item.NoteStyle = (NoteStyleDto) content;
				break;
			case SyncItemKind.NoteAnchors:
				item.NoteAnchors = (NoteAnchorsDto) content;
				break;
			case SyncItemKind.NoteTags:
				item.NoteTags = (NoteTagsDto) content;
				break;
			case SyncItemKind.NotePlacement:
				item.NotePlacement = (NotePlacementDto) content;
				break;
			case SyncItemKind.NoteLabels:
				item.NoteLabels = (NoteLabelsDto) content;
				break;
			case SyncItemKind.NoteClipping:
				item.NoteClipping = (NoteClippingDto) content;
				break;
			case SyncItemKind.NotebookHeading:
				item.NotebookHeading = (NotebookHeadingDto) content;
				break;
			default:
				throw new InvalidOperationException();
			}

			return item;
		}
	}
}
