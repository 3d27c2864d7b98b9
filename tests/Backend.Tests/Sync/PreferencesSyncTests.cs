using System.Collections.Generic;
using System.IO;
using Libronix.Utility.Net;
using Libronix.Utility.Threading;
using Lorvinix.Preferences;
using Lorvinix.Preferences.Manager;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;
using Microsoft.Data.Sqlite;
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

		[Fact]
		public void PreferenceDeletedByOneClientIsDeletedOnAnother()
		{
			using var server = new ItemSyncServer();
			using var folderA = new TestFolder();
			using var folderB = new TestFolder();
			using var managerA = new PreferencesManager(folderA.Path);
			using var managerB = new PreferencesManager(folderB.Path);
			var preferenceA = managerA.Preferences.OpenPreference<string>("Layout", "Theme");
			var preferenceB = managerB.Preferences.OpenPreference<string>("Layout", "Theme");

			preferenceA.SetValue("dark");
			Sync(managerA, server);
			Sync(managerB, server);
			preferenceA.DeleteValue();
			Assert.Equal(SyncResult.Success, Sync(managerA, server));
			Assert.Equal(SyncResult.Success, Sync(managerB, server));

			Assert.True((bool) server.Items[SyncUtility.CreateLegalIdFromText("Layout/Theme")]["deleted"]);
			Assert.Null(preferenceB.GetValue());
		}

		[Fact]
		public void UnreadablePreferenceIsDroppedAndRestoredFromServer()
		{
			using var server = new ItemSyncServer();
			using var folder = new TestFolder();
			string id = SyncUtility.CreateLegalIdFromText("Layout/Theme");
			using (var manager = new PreferencesManager(folder.Path))
			{
				manager.Preferences.OpenPreference<string>("Layout", "Theme").SetValue("dark");
				Sync(manager, server);
			}
			using (var connection = new SqliteConnection("Data Source=" + Path.Combine(folder.Path, "PreferencesManager.db")))
			{
				connection.Open();
				using var command = connection.CreateCommand();
				command.CommandText = "update Preferences set Prefs = '{broken' where SyncId = $id";
				command.Parameters.AddWithValue("$id", id);
				Assert.Equal(1, command.ExecuteNonQuery());
			}

			using (var manager = new PreferencesManager(folder.Path))
			{
				var preference = manager.Preferences.OpenPreference<string>("Layout", "Theme");
				Assert.Null(preference.GetValue());
				Assert.Equal(SyncResult.Success, Sync(manager, server));
				Assert.Equal("dark", preference.GetValue());
				Assert.Equal(1L, (long) server.Items[id]["rev"]);
			}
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
