using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Backend.Tests.Notes;
using Lorvinix.Sync.Client;
using Servers;
using Shared.Api;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.v1.Http;
using Xunit;

namespace Backend.Tests.Servers
{
	public class NotesSyncTests
	{
		// The first sync of a new database goes through the engine's "server changed" branch, which must not store a null
		// milestone (015 keeps sync properties in a not-null column).
		[Fact]
		public async Task NoteOfNewDatabaseSyncsToSecondDatabaseOfSameUser()
		{
			using var servers = new StandInServers();
			servers.Start();
			var user = servers.Users[0];
			var api = new HttpClientNotesApi(new ServiceSettingsFactory("tests", user.ConsumerToken, user.ConsumerSecret, user.AccessToken, user.AccessSecret, () => new HttpClientHandler())
				.Create(servers.BaseUri.AbsoluteUri + StandInServers.NotesRoot.TrimStart('/')));
			using var first = new NotesTestContext();
			using var second = new NotesTestContext();
			var notebook = await first.CreateNotebookAsync("Sermons");
			await first.CreateNoteAsync(new NoteDto { Content = new NoteContentDto { RichText = "<p>Grace</p>" }, Placement = new NotePlacementDto { NotebookId = notebook.Id } });

			Assert.Equal(SyncResult.Success, await FacilitySyncClient.Create(first.Repository, new NotesApiSyncClient(api), null).SyncAsync(SyncPurpose.Normal));
			Assert.Equal(SyncResult.Success, await FacilitySyncClient.Create(second.Repository, new NotesApiSyncClient(api), null).SyncAsync(SyncPurpose.Normal));

			var note = (await second.CallAsync<FindNotesResponseDto>("findNotes", new FindNotesRequestDto { Query = "grace" })).Value.Notes.Single();
			Assert.Equal("<p>Grace</p>", note.Content.RichText);
			Assert.Equal(notebook.Id, note.Placement.NotebookId);
		}
	}
}
