/*
 * Syncs PreferencesManager instances against StandInServers started in process, through a helper
 * that builds a fresh sync client for the servers' first user on every call. One test deletes a
 * preference on client A and expects the deletion to reach client B. The other overwrites the
 * stored JSON directly in the SQLite file, then expects a fresh manager to read null and the next
 * sync to restore the server's value.
 */
using System;
using System.IO;
using Libronix.Utility.Net;
using Libronix.Utility.OAuth;
using Libronix.Utility.Threading;
using Lorvinix.Preferences;
using Lorvinix.Preferences.Manager;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.WebService;
using Microsoft.Data.Sqlite;
using Servers;
using Xunit;

namespace Backend.Tests.Sync
{
	public class PreferencesSyncTests
	{
		[Fact]
		public void PreferenceDeletedByOneClientIsDeletedOnAnother()
		{
			using var servers = StartServers();
			using var folderA = new TestFolder();
			using var folderB = new TestFolder();
			using var managerA = new PreferencesManager(folderA.Path);
			using var managerB = new PreferencesManager(folderB.Path);
			var preferenceA = managerA.Preferences.OpenPreference<string>("Layout", "Theme");
			var preferenceB = managerB.Preferences.OpenPreference<string>("Layout", "Theme");

			preferenceA.SetValue("dark");
			Sync(managerA, servers);
			// Both clients sync once so that B holds the value before A deletes it; otherwise B's
			// null at the end would prove nothing.
			Sync(managerB, servers);
			preferenceA.DeleteValue();
			// A uploads the deletion first, and B then downloads it.
			Assert.Equal(SyncResult.Success, Sync(managerA, servers));
			Assert.Equal(SyncResult.Success, Sync(managerB, servers));

			Assert.Null(preferenceB.GetValue());
		}

		[Fact]
		public void UnreadablePreferenceIsDroppedAndRestoredFromServer()
		{
			using var servers = StartServers();
			using var folder = new TestFolder();
			// The SyncId for Layout/Theme; the update below must match exactly one row with it.
			string id = SyncUtility.CreateLegalIdFromText("Layout/Theme");
			using (var manager = new PreferencesManager(folder.Path))
			{
				manager.Preferences.OpenPreference<string>("Layout", "Theme").SetValue("dark");
				Sync(manager, servers);
			}
			// The manager above is disposed, so its connection is closed before the file is
			// changed directly.
			using (var connection = new SqliteConnection("Data Source=" + Path.Combine(folder.Path, "PreferencesManager.db")))
			{
				connection.Open();
				using var command = connection.CreateCommand();
				// Replaces the stored JSON with text that cannot be parsed.
				command.CommandText = "update Preferences set Prefs = '{broken' where SyncId = $id";
				command.Parameters.AddWithValue("$id", id);
				Assert.Equal(1, command.ExecuteNonQuery());
			}

			using (var manager = new PreferencesManager(folder.Path))
			{
				var preference = manager.Preferences.OpenPreference<string>("Layout", "Theme");
				// The unreadable value reads as null rather than throwing.
				Assert.Null(preference.GetValue());
				Assert.Equal(SyncResult.Success, Sync(manager, servers));
				Assert.Equal("dark", preference.GetValue());
			}
		}

		static StandInServers StartServers()
		{
			var servers = new StandInServers();
			servers.Start();
			return servers;
		}

		static SyncResult Sync(PreferencesManager manager, StandInServers servers)
		{
			// Every sync authenticates as the same first user, so separate folders act as two
			// clients of one account.
			var user = servers.Users[0];
			var repository = manager.CreateSyncClientRepository();
			var service = new JsonSyncService<PreferencesSyncItem>(new Uri(servers.BaseUri, StandInServers.PreferencesRoot), repository.ClientId,
				new WebServiceRequestSettings { UserAgent = "tests", AuthorizationHeader = OAuthUtility.CreateAuthorizationHeaderValue(user.ConsumerToken, user.ConsumerSecret, user.AccessToken, user.AccessSecret) });
			var client = new SyncV2Client(new SyncClient(repository, service));
			// Blocks on the async sync and returns its result.
			return client.SyncAsync(SyncPurpose.Normal, SyncRestrictions.None, WorkState.None).GetAwaiter().GetResult();
		}
	}
}
