/*
 * Converts between the stored integer note kind codes 0 to 3 and NoteKindId values in both
 * directions, throwing ArgumentException for any value without an entry. The reverse table is
 * derived from the forward one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torbevex.NotesApi.v1;
using Libronix.Utility;

namespace Torbevex.NotesApi.ClientData
{
	internal static class NoteKindIdMapper
	{
		public static NoteKindId Map(int kind)
		{
			if (!s_mappings.TryGetValue(kind, out var result))
			{
				throw new ArgumentException("kind is not a valid value", nameof(kind));
			}

			return result;
		}

		public static int Map(NoteKindId kind)
		{
			if (!s_reverseMappings.TryGetValue(kind, out var result))
			{
				throw new ArgumentException("kind is not a valid value", nameof(kind));
			}

			return result;
		}

		/// <summary>
		/// Codes must map to distinct NoteKindId values, or ToDictionary throws while building
		/// s_reverseMappings.
		/// </summary>
		static readonly ReadOnlyDictionary<int, NoteKindId> s_mappings =
			new Dictionary<int, NoteKindId>
			{
				{ 0, NoteKindId.Note },
				{ 1, NoteKindId.Highlight },
				{ 2, NoteKindId.Clipping },
				{ 3, NoteKindId.Response },
			}.AsReadOnly();

		/// <summary>
		/// Must stay below s_mappings: static field initializers run in text order, so moving it up
		/// would read s_mappings as null.
		/// </summary>
		static readonly ReadOnlyDictionary<NoteKindId, int> s_reverseMappings = s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();
	}
}
