using System.Net.Http;
using System.Threading.Tasks;
using Backend.Tests.Notes;
using Lorvinix.Sync.Client;
using Servers;
using Shared.Api;
using Torbevex.Data;
using Torbevex.FacilitySync.LorvinixSync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.v1;
using Torbevex.NotesApi.v1.Http;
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
			var user = servers.Users[0];
			var api = new HttpClientNotesApi(new ServiceSettingsFactory("tests", user.ConsumerToken, user.ConsumerSecret, user.AccessToken, user.AccessSecret, () => new HttpClientHandler())
				.Create(servers.BaseUri.AbsoluteUri + StandInServers.NotesRoot.TrimStart('/')));
			using var context = new NotesTestContext();
			var sync = FacilitySyncClient.Create(context.Repository, new NotesApiSyncClient(api), null);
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
	}
}
