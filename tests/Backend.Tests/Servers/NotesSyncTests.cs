using System.Linq;
using System.Threading.Tasks;
using Backend.Tests.Notes;
using Lorvinix.Sync.Client;
using Servers;
using Torbevex.Data;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Backend.Tests.Servers
{
	public class NotesSyncTests
	{
		[Fact]
		public async Task DeletedNotebookIsPurgedOnceItsDeletionHasSynced()
		{
			using var servers = new StandInServers();
			servers.Start();
			using var context = new NotesTestContext();
			var sync = context.CreateSyncClient(servers);
			await context.CreateNotebookAsync("Keep");
			var dropped = await context.CreateNotebookAsync("Drop");
			Assert.Equal(SyncResult.Success, await sync.SyncAsync(SyncPurpose.Normal));

			await context.CallAsync<EditNotebooksResponseDto>("editNotebooks", new EditNotebooksRequestDto
			{
				Ids = new[] { dropped.Id },
				Operation = new NotebookOperationDto { Notebook = new NotebookDto { IsDeleted = true }, FieldsToSet = new[] { NotebookField.IsDeleted } },
			});
			Assert.Equal(SyncResult.Success, await sync.SyncAsync(SyncPurpose.Normal));

			using var connector = context.OpenConnector();
			Assert.Equal("Keep", Assert.Single(connector.Command("select Title from Notebooks;").Query<string>()));
		}

		[Fact]
		public async Task NoteEditedOnOneDeviceArrivesWithNewRevisionOnTheOther()
		{
			using var servers = new StandInServers();
			servers.Start();
			using var phone = new NotesTestContext();
			using var tablet = new NotesTestContext();
			var phoneSync = phone.CreateSyncClient(servers);
			var tabletSync = tablet.CreateSyncClient(servers);
			var note = await phone.CreateNoteAsync(new NoteDto { Content = new NoteContentDto { RichText = "<p>Grace</p>" } });
			await phoneSync.SyncAsync(SyncPurpose.Normal);
			await tabletSync.SyncAsync(SyncPurpose.Normal);
			var before = await GetNoteAsync(tablet, note.Id);

			await phone.CallAsync<EditNotesResponseDto>("editNotes", new EditNotesRequestDto
			{
				Ids = new[] { note.Id },
				Operation = new NoteOperationDto { TagsToAdd = new[] { new NoteTagDto { Plain = new NoteTagPlainDto { Text = "Peace" } } } },
			});
			await phoneSync.SyncAsync(SyncPurpose.Normal);
			await tabletSync.SyncAsync(SyncPurpose.Normal);

			var after = await GetNoteAsync(tablet, note.Id);
			Assert.Equal("Peace", after.Tags.Single().Plain.Text);
			Assert.NotEqual(before.Revision, after.Revision);
		}

		[Fact]
		public async Task NotesKeepTheirIdsWhenTheServerChanges()
		{
			using var servers = new StandInServers();
			servers.Start();
			using var phone = new NotesTestContext();
			using var tablet = new NotesTestContext();
			var phoneSync = phone.CreateSyncClient(servers);
			var tabletSync = tablet.CreateSyncClient(servers);
			var note = await phone.CreateNoteAsync(new NoteDto { Content = new NoteContentDto { RichText = "<p>Grace</p>" } });
			await phoneSync.SyncAsync(SyncPurpose.Normal);
			await tabletSync.SyncAsync(SyncPurpose.Normal);

			// the new servers have another server id and none of the notes
			servers.Stop();
			using var newServers = new StandInServers();
			newServers.Start(servers.BaseUri.Port);
			Assert.Equal(SyncResult.Success, await phoneSync.SyncAsync(SyncPurpose.Normal));
			Assert.Equal(SyncResult.Success, await tabletSync.SyncAsync(SyncPurpose.Normal));
			Assert.Equal(SyncResult.Success, await phoneSync.SyncAsync(SyncPurpose.Normal));

			foreach (var context in new[] { phone, tablet })
			{
				var found = await context.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto());
				Assert.Equal(new[] { note.Id }, found.Value.Notes.Select(x => x.Id));
			}
		}

		private static async Task<NoteDto> GetNoteAsync(NotesTestContext context, string id) =>
			(await context.CallAsync<GetNotesResponseDto>("getNotes", new GetNotesRequestDto { Ids = new[] { id } })).Value.Results.Single().Value;
	}
}
