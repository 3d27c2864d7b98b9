/*
 * Gathers which fields of a single note or a single notebook changed, then raises one change
 * notification when disposed. Instances come only from the two factories, which mark changes as
 * either local or sync. A caller sets NoteId or NotebookId exactly once, which creates the
 * matching field set. It then adds fields directly or as database column names translated through
 * static lookup tables. Dispose raises nothing if no id was set or no fields were collected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torbevex.NotesApi.v1;
using Libronix.Utility;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class ChangeTracker : IDisposable
	{
		/// <summary>
		/// Several columns share one field. For example, Rank, Indent and NotebookExternalId all
		/// map to Placement, and the HashSet keeps Placement only once.
		/// </summary>
		private static readonly ReadOnlyDictionary<string, NoteField> s_noteFieldsByColumnName =
			new Dictionary<string, NoteField>
			{
				{ "ExternalId", NoteField.Id },
				{ "RevisionToken", NoteField.Revision },
				{ "ImportId", NoteField.ImportId },
				{ "CreatedDate", NoteField.Created },
				{ "ModifiedDate", NoteField.Modified },
				{ "CreatedBy", NoteField.CreatedBy },
				{ "ModifiedBy", NoteField.ModifiedBy },
				{ "IsDeleted", NoteField.IsDeleted },
				{ "IsTrashed", NoteField.IsTrashed },
				{ "Kind", NoteField.NoteKind },
				{ "ContentRichText", NoteField.Content },
				{ "NoteIndicatorId", NoteField.Style },
				{ "NoteColorId", NoteField.Style },
				{ "NoteStyleId", NoteField.Style },
				{ "AnchorsJson", NoteField.Anchors },
				{ "TagsJson", NoteField.Tags },
				{ "NotebookExternalId", NoteField.Placement },
				{ "Rank", NoteField.Placement },
				{ "Indent", NoteField.Placement },
				{ "LabelsJson", NoteField.Labels },
				{ "ClippingTitleRichText", NoteField.Clipping },
				{ "ClippingExcerptRichText", NoteField.Clipping },
				{ "Role", NoteField.Role },
			}.AsReadOnly();

		/// <summary>
		/// Column names like ExternalId also appear in the note table. Which table applies depends
		/// only on whether NoteId or NotebookId was set.
		/// </summary>
		private static readonly ReadOnlyDictionary<string, NotebookField> s_notebookFieldsByColumnName =
			new Dictionary<string, NotebookField>
			{
				{ "ExternalId", NotebookField.Id },
				{ "RevisionToken", NotebookField.Revision },
				{ "CreatedDate", NotebookField.Created },
				{ "ModifiedDate", NotebookField.Modified },
				{ "CreatedBy", NotebookField.CreatedBy },
				{ "ModifiedBy", NotebookField.ModifiedBy },
				{ "IsDeleted", NotebookField.IsDeleted },
				{ "IsTrashed", NotebookField.IsTrashed },
				{ "Title", NotebookField.Title },
				{ "ImportId", NotebookField.ImportId },
				{ "Role", NotebookField.Role },
			}.AsReadOnly();

		/// <summary>
		/// Invoked only from Dispose, at most once per Dispose call.
		/// </summary>
		private readonly Action<NotesApiDataChangeEventArgs> m_raiseItemChanged;
		private string? m_noteId;
		private string? m_notebookId;
		/// <summary>
		/// Null until the matching id is set. At most one of the two sets is ever non-null, which
		/// marks what this tracker tracks.
		/// </summary>
		private HashSet<NoteField>? m_noteFields;
		private HashSet<NotebookField>? m_notebookFields;
		/// <summary>
		/// The private constructor defaults both flags to false; each factory sets exactly one of
		/// them to true.
		/// </summary>
		private readonly bool m_isLocal;
		private readonly bool m_isSync;

		/// <param name="raiseItemChanged">Action for raising DataChanged event.</param>
		public static ChangeTracker CreateLocal(Action<NotesApiDataChangeEventArgs> raiseItemChanged) => new ChangeTracker(raiseItemChanged, isLocal: true);
		/// <param name="raiseItemChanged">Action for raising DataChanged event.</param>
		public static ChangeTracker CreateSync(Action<NotesApiDataChangeEventArgs> raiseItemChanged) => new ChangeTracker(raiseItemChanged, isSync: true);

		public string? NoteId
		{
			get => m_noteId;
			// Re-setting throws even with the same value, and so does setting this after
			// NotebookId. The checks run in order, so null passed after NotebookId was set raises
			// ArgumentException rather than ArgumentNullException.
			set
			{
				if (m_noteId != null)
					throw new ArgumentException("NoteId can only be set once.", nameof(value));
				if (m_notebookId != null)
					throw new ArgumentException("Only one of NoteId and NotebookId can be set.", nameof(value));

				m_noteId = value ?? throw new ArgumentNullException(nameof(value));
				m_noteFields = new HashSet<NoteField>();
			}
		}

		public string? NotebookId
		{
			get => m_notebookId;
			set
			{
				if (m_notebookId != null)
					throw new ArgumentException("NotebookId can only be set once.", nameof(value));
				if (m_noteId != null)
					throw new ArgumentException("Only one of NotebookId and NoteId can be set.", nameof(value));

				m_notebookId = value ?? throw new ArgumentNullException(nameof(value));
				m_notebookFields = new HashSet<NotebookField>();
			}
		}

		/// <summary>
		/// Throws if NoteId was never set, including on a tracker that was given a NotebookId
		/// instead.
		/// </summary>
		public void AddField(NoteField field) =>
			(m_noteFields ?? throw new InvalidOperationException("NoteId must be set first.")).Add(field);

		public void AddField(NotebookField field) =>
			(m_notebookFields ?? throw new InvalidOperationException("NotebookId must be set first.")).Add(field);

		/// <summary>
		/// Column names missing from the active table are skipped silently. Only calling this
		/// before any id is set throws.
		/// </summary>
		public void AddColumnName(string columnName)
		{
			if (m_noteFields != null)
			{
				if (s_noteFieldsByColumnName.TryGetValue(columnName, out var noteField))
					m_noteFields.Add(noteField);
			}
			else if (m_notebookFields != null)
			{
				if (s_notebookFieldsByColumnName.TryGetValue(columnName, out var notebookField))
					m_notebookFields.Add(notebookField);
			}
			else
			{
				throw new InvalidOperationException("NoteId or NotebookId must be set first.");
			}
		}

		public void AddColumnNames(IEnumerable<string> columnNames)
		{
			foreach (var columnName in columnNames)
				AddColumnName(columnName);
		}

		/// <summary>
		/// Lets callers list columns inline, e.g. AddColumnNames("Rank", "Indent").
		/// </summary>
		public void AddColumnNames(params string[] columnNames) => AddColumnNames(columnNames.AsEnumerable());

		/// <summary>
		/// Because only one id can be set, at most one event is raised. The collected set itself is
		/// handed to the event args.
		/// </summary>
		public void Dispose()
		{
			if (NoteId != null && m_noteFields!.Count != 0)
				m_raiseItemChanged(new NotesApiDataChangeEventArgs(NoteId, m_noteFields!, m_isLocal, m_isSync));
			if (NotebookId != null && m_notebookFields!.Count != 0)
				m_raiseItemChanged(new NotesApiDataChangeEventArgs(NotebookId, m_notebookFields!, m_isLocal, m_isSync));
		}

		/// <summary>
		/// Private so that every tracker is created through CreateLocal or CreateSync.
		/// </summary>
		private ChangeTracker(Action<NotesApiDataChangeEventArgs> raiseItemChanged, bool isLocal = false, bool isSync = false)
		{
			m_raiseItemChanged = raiseItemChanged;
			m_isLocal = isLocal;
			m_isSync = isSync;
		}
	}
}
