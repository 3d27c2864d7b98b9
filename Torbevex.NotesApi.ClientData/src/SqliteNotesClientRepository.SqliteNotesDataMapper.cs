/*
 * Resolves tag text to tag ids in Sqlite, inserting a missing tag when asked, and maps stored
 * integer ids back to data type, language, resource and guide section text. Tag creation runs in a
 * transaction this code opens only when no outer one is active.
 */
using System;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Libronix.Utility;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// A notes client repository that stores notes in a Sqlite database.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		private sealed partial class SqliteNotesDataMapper : INotesDataMapper
		{
			/// <summary>
			/// Returns the TagId whose Text matches exactly; returns null only when no row matches
			/// and createIfMissing is false.
			/// </summary>
			public int? TryGetTagId(string tagText, bool createIfMissing)
			{
				// Opening a transaction only when none is active keeps lookup and insert together,
				// and leaves any outer transaction for its owner to commit.
				var beginTransaction = createIfMissing && m_connector.Transaction == null;
				using (beginTransaction ? m_connector.BeginTransaction() : null)
				{
					// Sqlite returns the id as a nullable long, which is narrowed to int? here.
					var tagId = m_connector.QueryFirstOrDefault<long?>("select TagId from Tags where Text = @Text;", ("Text", tagText)) is long tagIdResult ? (int?) tagIdResult : null;
					if (createIfMissing && tagId == null)
					{
						// last_insert_rowid() runs in the same command, so it yields the id of the
						// row just inserted.
						tagId = (int) m_connector.QueryFirst<long>("insert into Tags (Text, FoldedText) values (@Text, @FoldedText); select last_insert_rowid();", ("Text", tagText), ("FoldedText", StringUtility.FoldCase(tagText)));
						// Commits only when this method began the transaction.
						if (beginTransaction)
							m_connector.CommitTransaction();
					}
					return tagId;
				}
			}

			public string GetDataTypeName(int id)
			{
				return m_connector.QueryFirst<string>("select Name from DataTypes where DataTypeId = @Id;", ("Id", id));
			}

			public string GetLanguageName(int id)
			{
				return m_connector.QueryFirst<string>("select Name from Languages where LanguageId = @Id;", ("Id", id));
			}

			public string GetResourceId(int id)
			{
				return m_connector.QueryFirst<string>("select ResourceId from ResourceIds where ResourceIdId = @Id;", ("Id", id));
			}

			/// <summary>
			/// Returns the input unchanged; no caching happens here.
			/// </summary>
			public string GetCachedString(string value) => value;

			public string GetGuideSection(int id)
			{
				return m_connector.QueryFirst<string>("select GuideSection from GuideSections where GuideSectionId = @Id;", ("Id", id));
			}
		}

		/// <summary>
		/// Pairs a notebook's external id with its note count, held as a long.
		/// </summary>
		private sealed class NoteCountRecord
		{
			public string NotebookExternalId { get; set; }
			public long NoteCount { get; set; }
		}
	}
}
