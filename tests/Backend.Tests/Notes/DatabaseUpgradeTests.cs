/*
 * Checks that a notes database at schema version 31 is upgraded to the current version and that
 * data stored in the old shape is rewritten. The test first builds a current database and rolls
 * its schema back by hand. It then inserts one note in the old form, runs the upgrades until none
 * is left, and reads the note back through the JSON API.
 */
using System.Linq;
using System.Threading.Tasks;
using Libronix.Utility.Json;
using Newtonsoft.Json.Linq;
using Torbevex.NotesApi.ClientData;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Backend.Tests.Notes
{
	public class DatabaseUpgradeTests
	{
		[Fact]
		public async Task VersionThirtyOneDatabaseIsUpgradedToCurrent()
		{
			using var context = new NotesTestContext();
			using (var connector = context.OpenConnector())
			{
				// take the new database back to version 31: no input ids, the old text-range index
				connector.Command(@"
					drop index NoteAnchorTextRanges_NoteId_ResourceIdId;
					create index NoteAnchorTextRanges_NoteId on NoteAnchorTextRanges(NoteId);
					drop table InputIds;
					alter table Notes drop column AnchorInputIdId;
					update Info set Version = 31;").Execute();
				// In the old shape the input id sits in the anchor's Extra JSON; after the upgrade
				// it is expected under TextRange.InputId, with Extra cleared.
				var anchors = new[] { new NoteAnchorDto { TextRange = new NoteAnchorTextRangeDto { ResourceId = "LLS:ESV", Offset = 5, Length = 3 }, Extra = new JObject { ["inputId"] = "input1" } } };
				connector.Command(@"
					insert into Notes (ExternalId, CreatedDate, ModifiedDate, Kind, AnchorsJson, NotebookExternalId) values ('0123456789abcdef0123456789abcdef', '2020-01-01T00:00:00Z', '2020-01-01T00:00:00Z', 0, @AnchorsJson, '');
					insert into SyncItems (Kind, NoteId, SyncState, ExtraJson) values (0, last_insert_rowid(), 4, '{""isResponseNoteKind"":true}');",
					("AnchorsJson", JsonUtility.ToJson(anchors))).Execute();

				// The version is re-read before every call and the loop stops at the first call
				// returning false; the next assertion then requires the version to equal
				// DatabaseVersion.
				while (SqliteNotesClientRepository.UpgradeDatabase(connector, SqliteNotesClientRepository.GetCurrentDatabaseVersion(connector), context.DigitalLibrary))
				{
				}
				Assert.Equal(SqliteNotesClientRepository.DatabaseVersion, SqliteNotesClientRepository.GetCurrentDatabaseVersion(connector));
			}

			var result = await context.CallAsync<GetNotesResponseDto>("getNotes", new GetNotesRequestDto { Ids = new[] { "0123456789abcdef0123456789abcdef" } });
			var note = result.Value.Results.Single().Value;
			Assert.Equal(NoteKind.Response, note.NoteKind);
			Assert.Equal("input1", note.Anchors.Single().TextRange.InputId);
			Assert.Null(note.Anchors.Single().Extra);
		}
	}
}
