using System;
using System.Linq;
using System.Threading.Tasks;
using Backend.Tests.Notes;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Servers;
using Torbevex.Data;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Backend.Tests.Servers
{
	/// <summary>
	/// Two notes databases of the servers' first user (a phone and a tablet) with their sync clients.
	/// </summary>
	public sealed class NotesSyncTests : IDisposable
	{
		public NotesSyncTests()
		{
			m_servers.Start();
			m_phoneSync = m_phone.CreateSyncClient(m_servers);
			m_tabletSync = m_tablet.CreateSyncClient(m_servers);
		}

		[Fact]
		public async Task DeletedNotebookIsPurgedOnceItsDeletionHasSynced()
		{
			var context = m_phone;
			var sync = m_phoneSync;
			await context.CreateNotebookAsync("Keep");
			var dropped = await context.CreateNotebookAsync("Drop");
			// This first sync uploads both notebooks, so the later deletion is a change to an item
			// the server already has.
			Assert.Equal(SyncResult.Success, await sync.SyncAsync(SyncPurpose.Normal));

			await context.CallAsync<EditNotebooksResponseDto>("editNotebooks", new EditNotebooksRequestDto
			{
				Ids = new[] { dropped.Id },
				Operation = new NotebookOperationDto { Notebook = new NotebookDto { IsDeleted = true }, FieldsToSet = new[] { NotebookField.IsDeleted } },
			});
			Assert.Equal(SyncResult.Success, await sync.SyncAsync(SyncPurpose.Normal));

			using var connector = context.OpenConnector();
			// Assert.Single fails if the deleted notebook's row is still in the table, so the test
			// needs the row purged, not just flagged IsDeleted.
			Assert.Equal("Keep", Assert.Single(connector.Command("select Title from Notebooks;").Query<string>()));
		}

		[Fact]
		public async Task NoteEditedOnOneDeviceArrivesWithNewRevisionOnTheOther()
		{
			var note = await CreateNoteOnBothAsync();
			var before = await GetNoteAsync(m_tablet, note.Id);

			await m_phone.CallAsync<EditNotesResponseDto>("editNotes", new EditNotesRequestDto
			{
				Ids = new[] { note.Id },
				Operation = new NoteOperationDto { TagsToAdd = new[] { new NoteTagDto { Plain = new NoteTagPlainDto { Text = "Peace" } } } },
			});
			// The phone must upload its edit before the tablet syncs, or the tablet would download
			// nothing new.
			await m_phoneSync.SyncAsync(SyncPurpose.Normal);
			await m_tabletSync.SyncAsync(SyncPurpose.Normal);

			var after = await GetNoteAsync(m_tablet, note.Id);
			Assert.Equal("Peace", after.Tags.Single().Plain.Text);
			// The revision read before the edit must differ from the one the tablet sees after
			// syncing.
			Assert.NotEqual(before.Revision, after.Revision);
		}

		[Fact]
		public async Task NotesKeepTheirIdsWhenTheServerChanges()
		{
			var note = await CreateNoteOnBothAsync();

			// the new servers have another server id and none of the notes
			m_servers.Stop();
			using var newServers = new StandInServers();
			// Reusing the old port lets the existing sync clients reach the new servers without
			// being rebuilt.
			newServers.Start(m_servers.BaseUri.Port);
			Assert.Equal(SyncResult.Success, await m_phoneSync.SyncAsync(SyncPurpose.Normal));
			Assert.Equal(SyncResult.Success, await m_tabletSync.SyncAsync(SyncPurpose.Normal));
			Assert.Equal(SyncResult.Success, await m_phoneSync.SyncAsync(SyncPurpose.Normal));

			foreach (var context in new[] { m_phone, m_tablet })
			{
				var found = await context.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto());
				// Each device must list exactly the original note id, so a note duplicated under a
				// new id would fail the test.
				Assert.Equal(new[] { note.Id }, found.Value.Notes.Select(x => x.Id));
			}
		}

		public void Dispose()
		{
			m_phone.Dispose();
			m_tablet.Dispose();
			m_servers.Dispose();
		}

		/// <summary>
		/// Creates a note on the phone and syncs it to the tablet.
		/// </summary>
		private async Task<NoteDto> CreateNoteOnBothAsync()
		{
			// The phone syncs before the tablet so the tablet's sync can download the new note.
			var note = await m_phone.CreateNoteAsync(new NoteDto { Content = new NoteContentDto { RichText = "<p>Grace</p>" } });
			await m_phoneSync.SyncAsync(SyncPurpose.Normal);
			await m_tabletSync.SyncAsync(SyncPurpose.Normal);
			return note;
		}

		private static async Task<NoteDto> GetNoteAsync(NotesTestContext context, string id) =>
			(await context.CallAsync<GetNotesResponseDto>("getNotes", new GetNotesRequestDto { Ids = new[] { id } })).Value.Results.Single().Value;

		readonly StandInServers m_servers = new StandInServers();
		readonly NotesTestContext m_phone = new NotesTestContext();
		readonly NotesTestContext m_tablet = new NotesTestContext();
		readonly SyncV3Client m_phoneSync;
		readonly SyncV3Client m_tabletSync;
	}
}
