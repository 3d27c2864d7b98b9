/*
 * Identifies a sync item by document ID and kind, and converts between that pair and a string
 * form. In that form a heading is the bare document ID, and other kinds append a slash and a kind
 * name. TryParse reads kind names through s_mappings, and Render writes them through its reversed
 * copy s_reverseMappings. Equality and hashing both use Kind and DocId.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Id for a sync item.
	/// </summary>
	public sealed class SyncId : IEquatable<SyncId>
	{
		private static readonly ReadOnlyDictionary<string, SyncItemKind> s_mappings = new System.Collections.Generic.Dictionary<string, SyncItemKind> {
			{ "heading", SyncItemKind.Heading },
			{ "schedule", SyncItemKind.Schedule },
			{ "progress", SyncItemKind.Progress },
		}.AsReadOnly();

		private static readonly ReadOnlyDictionary<SyncItemKind, string> s_reverseMappings = s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();

		public static SyncId TryParse(string syncId)
		{
			if (syncId.IsNullOrWhiteSpace())
				return null;

			var parts = syncId.Split('/');

			var docId = parts[0];

			// With no slash the whole string is a heading document ID, so "abc" and "abc/heading"
			// both yield a heading ID for "abc".
			if (parts.Length == 1)
				return CreateHeadingId(docId);

			if (s_mappings.TryGetValue(parts[1], out var type))
			{
				if (type == SyncItemKind.Heading)
					return CreateHeadingId(docId);

				if (type == SyncItemKind.Schedule)
					return CreateScheduleId(docId);

				if (type == SyncItemKind.Progress)
					return CreateProgressId(docId);
			}

			// A kind name missing from the table, such as in "abc/note", "abc/" or the differently
			// cased "abc/Schedule", returns null.
			return null;
		}

		public static SyncId Parse(string syncId)
		{
			if (syncId is null)
				throw new ArgumentNullException(nameof(syncId));

			var result = TryParse(syncId);

			// Turns TryParse's null into ArgumentException, so callers such as the repository
			// adapter get an exception rather than a null ID.
			if (result is null)
				throw new ArgumentException("syncId must be a valid SyncId.", nameof(syncId));

			return result;
		}

		private SyncId(SyncItemKind kind, string docId)
		{
			if (docId is null)
				throw new ArgumentNullException(nameof(docId));

			if (docId.Length == 0)
				throw new ArgumentException("must not be empty.", nameof(docId));

			if (docId.IsNullOrWhiteSpace())
				throw new ArgumentException("must not be whitespace.", nameof(docId));

			Kind = kind;
			DocId = docId;
		}

		public static SyncId CreateHeadingId(string docId)
		{
			return new SyncId(SyncItemKind.Heading, docId);
		}

		public static SyncId CreateScheduleId(string docId)
		{
			return new SyncId(SyncItemKind.Schedule, docId);
		}

		public static SyncId CreateProgressId(string docId)
		{
			return new SyncId(SyncItemKind.Progress, docId);
		}

		public SyncItemKind Kind { get; }

		public string DocId { get; }

		public string Render()
		{
			if (Kind == SyncItemKind.Heading)
			{
				return DocId;
			}
			else
			{
				return DocId + "/" + s_reverseMappings[Kind];
			}
		}

		/// <summary>
		/// A non-SyncId argument becomes null through as, and so compares unequal.
		/// </summary>
		public override bool Equals(object obj) => obj != null && Equals(obj as SyncId);

		public override int GetHashCode() => HashCodeUtility.CombineHashCodes(((int)Kind).GetHashCode(), DocId.GetHashCode());

		public bool Equals(SyncId other)
		{
			return other is not null && other.Kind == Kind && other.DocId == DocId;
		}
	}
}
