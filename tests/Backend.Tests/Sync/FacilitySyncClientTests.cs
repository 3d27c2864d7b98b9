using Lorvinix.Sync.Client;
using Torbevex.FacilitySync;
using Torbevex.FacilitySync.LorvinixSync;
using Xunit;

namespace Backend.Tests.Sync
{
	public class FacilitySyncClientTests
	{
		[Fact]
		public void LocalChangeIsUploadedAndServerItemDownloaded()
		{
			var api = new MemoryFacilitySyncApi();
			api.Items["nb2"] = MemoryFacilitySyncApi.CreateNotebook("nb2", "Remote", ++api.Revision);
			var repository = new MemoryFacilityRepository();
			repository.Change(MemoryFacilitySyncApi.CreateNotebook("nb1", "Local", null));

			var client = FacilitySyncClient.Create(repository, api, null);
			Assert.Equal(SyncResult.Success, client.SyncAsync().GetAwaiter().GetResult());

			Assert.Equal("Local", api.Items["nb1"].NotebookHeading.Title);
			Assert.Equal(2, repository.Items["nb1"].Sync.RevisionNumber);
			Assert.Empty(repository.Modified);
			Assert.Empty(repository.Uploads);
			Assert.Equal("Remote", repository.Items["nb2"].NotebookHeading.Title);
			Assert.Equal("server1", repository.Properties[FacilitySyncClientProperty.ServerId]);
			Assert.Equal("2", repository.Properties[FacilitySyncClientProperty.Milestone]);
			Assert.Equal(1, repository.FinishedCount);
		}

		[Fact]
		public void NeededItemsAreCreatedAndStoredUnderTheirKeys()
		{
			var api = new MemoryFacilitySyncApi();
			var repository = new MemoryFacilityRepository();
			repository.NeededItems["first"] = MemoryFacilitySyncApi.CreateNotebook(null, "First", null);
			repository.NeededItems["second"] = MemoryFacilitySyncApi.CreateNotebook(null, "Second", null);

			var client = FacilitySyncClient.Create(repository, api, null);
			Assert.Equal(SyncResult.Success, client.SyncAsync().GetAwaiter().GetResult());

			Assert.Empty(repository.NeededItems);
			Assert.Equal("First", api.Items[repository.CreatedIds["first"]].NotebookHeading.Title);
			Assert.Equal("Second", api.Items[repository.CreatedIds["second"]].NotebookHeading.Title);
		}
	}
}
