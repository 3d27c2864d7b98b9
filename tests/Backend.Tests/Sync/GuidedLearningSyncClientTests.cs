using System;
using Libronix.Utility.Threading;
using Lorvinix.Sync.Client;
using Torbevex.GuidedLearningApi.Sync.v1;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Xunit;

namespace Backend.Tests.Sync
{
	public class GuidedLearningSyncClientTests
	{
		[Fact]
		public void DocumentIsCreatedProgressUploadedAndServerHeadingDownloaded()
		{
			var api = new MemoryGuidedLearningSyncApi();
			api.AddHeading("docA", "Course A", "0f8fad5bd9cb469fa16570867728950e");
			api.AddHeading("docB", "Course B", "7c9e6679742540de944be07fc1f90ae7");
			var repository = new MemoryGuidedLearningRepository();
			var externalId = new Guid("16fd2706-8958-46d5-b4a5-d9ff6c2b4d3a");
			repository.DocumentsWithoutId.Add(new CreateDocumentRequestItem(7, externalId, "course", "1"));
			repository.Items["docA"] = new HeadingSyncItem(SyncId.CreateHeadingId("docA"), false, 1, 1, DateTimeOffset.UnixEpoch, null, "course", "1", null, "Course A");
			repository.Change(new ProgressSyncItem(SyncId.CreateProgressId("docA"), false, null, null, DateTimeOffset.UnixEpoch, null, 3, new[] { 1, 2 }, 60));

			var client = new GuidedLearningSyncClient(() => repository, api, TimeSpan.Zero, null);
			Assert.Equal(SyncResult.Success, client.SyncAsync(SyncPurpose.Normal, SyncRestrictions.None, WorkState.None).GetAwaiter().GetResult());

			Assert.Equal("doc16fd2706895846d5b4a5d9ff6c2b4d3a", repository.CreatedDocumentIds[7]);
			Assert.Empty(repository.DocumentsWithoutId);
			Assert.Equal("1-2", api.Items["docA/progress"].Progress.CompletedScreens);
			var progress = Assert.IsType<ProgressSyncItem>(repository.Items["docA/progress"]);
			Assert.Equal(api.Items["docA/progress"].Version, progress.Version);
			Assert.Empty(repository.Modified);
			Assert.Empty(repository.Uploads);
			Assert.Equal("Course B", Assert.IsType<HeadingSyncItem>(repository.Items["docB"]).Title);
			Assert.Equal("New course", Assert.IsType<HeadingSyncItem>(repository.Items["doc16fd2706895846d5b4a5d9ff6c2b4d3a"]).Title);
		}

		[Fact]
		public void MissingDocumentIsFetchedAndInvalidItemSkipped()
		{
			var api = new MemoryGuidedLearningSyncApi();
			api.AddHeading("docC", "Course C", "0f8fad5bd9cb469fa16570867728950e");
			api.Items["docC/progress"] = new SyncItemDto { Id = "docC/progress", Version = ++api.Version, ModifiedDate = "2026-01-02T03:04:05Z", Progress = new ProgressDto { CurrentScreenIndex = 4 } };
			api.AddHeading("docD", "Course D", null);
			var repository = new MemoryGuidedLearningRepository();

			var client = new GuidedLearningSyncClient(() => repository, api, TimeSpan.Zero, null);
			Assert.Equal(SyncResult.Success, client.SyncAsync(SyncPurpose.Download, SyncRestrictions.None, WorkState.None).GetAwaiter().GetResult());

			Assert.Equal("Course C", Assert.IsType<HeadingSyncItem>(repository.Items["docC"]).Title);
			Assert.Equal(4, Assert.IsType<ProgressSyncItem>(repository.Items["docC/progress"]).CurrentScreenIndex);
			Assert.False(repository.Items.ContainsKey("docD"));
		}
	}
}
