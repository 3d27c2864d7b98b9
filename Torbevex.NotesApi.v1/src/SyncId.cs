using System;
using System.CodeDom.Compiler;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// A type-safe sync item ID.
	/// </summary>
	public struct SyncId : IEquatable<SyncId>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public SyncId(string docId, SyncItemKind kind)
		{
			DocId = docId;
			Kind = kind;
		}

		/// <summary>
		/// Parses an ID, or returns null if the ID is not valid.
		/// </summary>
		public static SyncId? TryParse(string text)
		{
			if (text == null)
				return null;

			// The ID must have exactly three slash-separated parts, so a DocId that contains '/'
			// never parses. For example, "note/abc/content" gives DocId "abc" with kind
			// NoteContent.
			var parts = text.Split('/');
			if (parts.Length != 3)
				return null;

			var type = parts[0];
			var docId = parts[1];
			var field = parts[2];

			// Type and field names match case-sensitively, and an unknown field under a known type
			// falls through to null.
			if (type == "note")
			{
				switch (field)
				{
				case "heading": return new SyncId(docId, SyncItemKind.NoteHeading);
				case "content": return new SyncId(docId, SyncItemKind.NoteContent);
				case "style": return new SyncId(docId, SyncItemKind.NoteStyle);
				case "anchors": return new SyncId(docId, SyncItemKind.NoteAnchors);
				case "tags": return new SyncId(docId, SyncItemKind.NoteTags);
				case "placement": return new SyncId(docId, SyncItemKind.NotePlacement);
				case "labels": return new SyncId(docId, SyncItemKind.NoteLabels);
				case "clipping": return new SyncId(docId, SyncItemKind.NoteClipping);
				}
			}
			else if (type == "notebook")
			{
				switch (field)
				{
				case "heading": return new SyncId(docId, SyncItemKind.NotebookHeading);
				}
			}

			return null;
		}

		/// <summary>
		/// Parses an ID, or throws FormatException if the ID is not valid.
		/// </summary>
		public static SyncId Parse(string text)
		{
			// Null text also ends up here and throws FormatException rather than
			// ArgumentNullException.
			var syncId = TryParse(text);
			if (syncId == null)
				throw new FormatException("Invalid ID: " + text);

			return syncId.Value;
		}

		/// <summary>
		/// The Doc ID.
		/// </summary>
		public string DocId { get; }

		/// <summary>
		/// The kind of SyncItem.
		/// </summary>
		public SyncItemKind Kind { get; }

		/// <summary>
		/// The kind of Doc.
		/// </summary>
		public SyncDocKind DocKind => SyncItemUtility.GetDocKind(Kind);

		/// <summary>
		/// Returns the ID with a different kind.
		/// </summary>
		public SyncId WithKind(SyncItemKind kind) => new SyncId(DocId, kind);

		/// <summary>
		/// Returns true if the IDs are equal.
		/// </summary>
		public bool Equals(SyncId other)
		{
			return other.DocId == DocId && other.Kind == Kind;
		}

		/// <summary>
		/// Returns true if the IDs are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is SyncId && Equals((SyncId) obj);
		}

		/// <summary>
		/// Computes a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			// Kind is scaled by 16 so that the items of one doc get different hashes.
			return DocId.GetHashCode() + (int) Kind * 16;
		}

		/// <summary>
		/// Returns the ID.
		/// </summary>
		public override string ToString()
		{
			// This switch must stay the exact inverse of TryParse, so any kind added to one must
			// be added to the other or IDs will not round-trip.
			switch (Kind)
			{
			case SyncItemKind.NoteHeading: return "note/" + DocId + "/heading";
			case SyncItemKind.NoteContent: return "note/" + DocId + "/content";
			case SyncItemKind.NoteStyle: return "note/" + DocId + "/style";
			case SyncItemKind.NoteAnchors: return "note/" + DocId + "/anchors";
			case SyncItemKind.NoteTags: return "note/" + DocId + "/tags";
			case SyncItemKind.NotePlacement: return "note/" + DocId + "/placement";
			case SyncItemKind.NoteLabels: return "note/" + DocId + "/labels";
			case SyncItemKind.NoteClipping: return "note/" + DocId + "/clipping";
			case SyncItemKind.NotebookHeading: return "notebook/" + DocId + "/heading";
			}

			// Any kind not listed above has no string form.
			throw new InvalidOperationException("Invalid SyncItemKind: " + Kind.ToString());
		}

		/// <summary>
		/// Returns true if the IDs are equal.
		/// </summary>
		public static bool operator ==(SyncId idA, SyncId idB) => idA.Equals(idB);

		/// <summary>
		/// Returns true if the IDs are different.
		/// </summary>
		public static bool operator !=(SyncId idA, SyncId idB) => !(idA == idB);
	}
}
