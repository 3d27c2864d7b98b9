using System.Collections.Generic;
using Libronix.Utility.Net;
using Libronix.Utility.Threading;
using Lorvinix.Preferences;
using Lorvinix.Preferences.Manager;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;
using Xunit;

namespace Backend.Tests.Sync
{
	public class PreferencesSyncTests
	{
		[Fact]
		public void PreferenceUploadedByOneClientIsDownloadedByAnother()
		{
			using var server = new ItemSyncServer();
			using var folderA = new TestFolder();
			using var folderB = new TestFolder();
			using var managerA = new PreferencesManager(folderA.Path);
			using var managerB = new PreferencesManager(folderB.Path);
			var downloaded = new List<string>();
			managerB.KeysDownloaded += (sender, e) => downloaded.AddRange(e.Value);

			managerA.Preferences.OpenPreference<string>("Layout", "Theme").SetValue("dark");
			Assert.Equal(SyncResult.Success, Sync(managerA, server));
			Assert.Equal(SyncResult.Success, Sync(managerB, server));

			string id = SyncUtility.CreateLegalIdFromText("Layout/Theme");
			Assert.Equal(1L, (long) server.Items[id]["rev"]);
			Assert.Equal(new[] { id }, downloaded);
			Assert.Equal("dark", managerB.Preferences.OpenPreference<string>("Layout", "Theme").GetValue());
		}

		static SyncResult Sync(PreferencesManager manager, ItemSyncServer server)
		{
			var repository = manager.CreateSyncClientRepository();
			var service = new JsonSyncService<PreferencesSyncItem>(server.BaseUri, repository.ClientId, new WebServiceRequestSettings { UserAgent = "tests" });
			var client = new SyncV2Client(new SyncClient(repository, service));
			return client.SyncAsync(SyncPurpose.Normal, SyncRestrictions.None, WorkState.None).GetAwaiter().GetResult();
		}
	}
}
