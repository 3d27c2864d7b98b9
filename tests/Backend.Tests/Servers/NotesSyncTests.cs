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

			// Only the fields listed in FieldsToSet are applied, so the notebook's other values
			// stay as they are.
			await context.CallAsync<EditNotebooksResponseDto>("editNotebooks", new EditNotebooksRequestDto
			{
				Ids = new[] { dropped.Id },
				Operation = new NotebookOperationDto { Notebook = new NotebookDto { IsDeleted = true }, FieldsToSet = new[] { NotebookField.IsDeleted } },
			});
			// The second sync uploads the deletion. Only after that may the local row be purged.
			Assert.Equal(SyncResult.Success, await sync.SyncAsync(SyncPurpose.Normal));

			using var connector = context.OpenConnector();
			// This queries the raw table, so a row merely flagged as deleted would still show up
			// here.
			Assert.Equal("Keep", Assert.Single(connector.Command("select Title from Notebooks;").Query<string>()));
		}
	}
}
