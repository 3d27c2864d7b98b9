/*
 * Converts between stored integer codes 0 to 8 and SyncItemKind values in both directions, using
 * two read-only dictionaries built once in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torbevex.NotesApi.v1;
using Libronix.Utility;

namespace Torbevex.NotesApi.ClientData
{
	internal static class SyncItemKindMapper
	{
		/// <summary>
		/// Throws ArgumentException for any code outside the table, such as 9 or -1.
		/// </summary>
		public static SyncItemKind Map(int kind)
		{
			if (!s_mappings.TryGetValue(kind, out var itemKind))
				throw new ArgumentException("kind is not a valid value", "kind");

			return itemKind;
		}

		/// <summary>
		/// Throws ArgumentException for any SyncItemKind value that has no code in the table.
		/// </summary>
		public static int Map(SyncItemKind kind)
		{
			if (!s_reverseMappings.TryGetValue(kind, out var itemKind))
				throw new ArgumentException("kind is not a valid value", "kind");

			return itemKind;
		}

		static SyncItemKindMapper()
		{
			s_mappings =
				new Dictionary<int, SyncItemKind>()
				{
					{ 0, SyncItemKind.NoteHeading },
					{ 1, SyncItemKind.NoteContent },
					{ 2, SyncItemKind.NoteStyle },
					{ 3, SyncItemKind.NoteAnchors },
					{ 4, SyncItemKind.NoteTags },
					{ 5, SyncItemKind.NotePlacement },
					{ 6, SyncItemKind.NoteLabels },
					{ 7, SyncItemKind.NoteClipping },
					{ 8, SyncItemKind.NotebookHeading },
				}.AsReadOnly();

			// The reverse table is built by inverting the forward one. ToDictionary would throw if
			// two codes shared a kind, so each kind must appear only once.
			s_reverseMappings = s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();
		}

		static readonly ReadOnlyDictionary<int, SyncItemKind> s_mappings;
		static readonly ReadOnlyDictionary<SyncItemKind, int> s_reverseMappings;
	}
}
