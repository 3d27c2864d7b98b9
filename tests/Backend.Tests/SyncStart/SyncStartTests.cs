/*
 * Runs CoursesAppServicesApi.startSync through StartHost against StandInServers, which are built
 * with templates from the output folder for each test and disposed after it. Sign-in points every
 * web service at those servers. Progress is observed only through CoursesCallbacksApi callbacks,
 * which WhenCallback catches and WithinAsync bounds to 30 seconds. One test fills a first database
 * and syncs it, then signs the same server user into a second host and checks that the note, plan
 * and toggle state arrive there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Backend.Tests.Start;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Servers;
using Xunit;

namespace Backend.Tests.SyncStart
{
	/// <summary>
	/// CoursesAppServicesApi.startSync through the start's host, against the stand-in servers in process.
	/// </summary>
	public sealed class SyncStartTests : IDisposable
	{
		public SyncStartTests()
		{
			m_servers = new StandInServers(Path.Combine(AppContext.BaseDirectory, "templates"));
			m_servers.Start();
		}

		[Fact]
		public async Task StartSyncReportsEachSyncClientToTheHost()
		{
			using var host = new StartHost();
			await SignInAsync(host, ServerUser.Default);

			// Sorted by ordinal comparison, so the expected names are listed in that order.
			Assert.Equal(new[] { "GuidedLearning", "NotesApi", "Preferences" }, await StartSyncAsync(host));
		}

		[Fact]
		public async Task NotePlanAndToggleStateArriveInSecondDatabaseOfSameUser()
		{
			using var phone = new StartHost();
			await SignInAsync(phone, ServerUser.Default);
			var note = await ValueAsync(phone, "NotesApi", "createNotes", "{\"notes\":[{\"anchors\":[{\"reference\":{\"raw\":\"bible+kjv.43.3.16\"}}],\"content\":{\"richText\":\"<RichText><Paragraph><Run>God so loved</Run></Paragraph></RichText>\"}}]}");
			var noteId = (string) note["results"].Single()["value"]["id"];
			await ValueAsync(phone, "LearningApi", "updateTemplates");
			var planId = (string) (await ValueAsync(phone, "LearningApi", "createPlan", "{\"templateToken\":\"psalms-of-ascent\",\"title\":\"Morning Psalms\"}"))["planData"]["id"];
			await ValueAsync(phone, "PreferencesApi", "setResourceToggleStates", "{\"resourceId\":\"" + StartHost.SampleId + "\",\"states\":[{\"toggleId\":\"intro\",\"expanded\":true}]}");
			// Uploads the note, plan and toggle state before the second host exists.
			await StartSyncAsync(phone);

			using var tablet = new StartHost();
			await SignInAsync(tablet, ServerUser.Default);
			// The second host starts empty, so anything it shows below came through the servers.
			await StartSyncAsync(tablet);
			// the plan came before its template
			await ValueAsync(tablet, "LearningApi", "updateTemplates");

			var notes = await ValueAsync(tablet, "NotesApi", "getNotes", "{\"ids\":[\"" + noteId + "\"]}");
			Assert.Equal("<RichText><Paragraph><Run>God so loved</Run></Paragraph></RichText>", (string) notes["results"].Single()["value"]["content"]["richText"]);
			var plan = await ValueAsync(tablet, "LearningApi", "getPlanData", "{\"planId\":\"" + planId + "\"}");
			Assert.Equal("Morning Psalms", (string) plan["planData"]["title"]);
			var toggles = await ValueAsync(tablet, "PreferencesApi", "getResourceToggleStates", "{\"resourceId\":\"" + StartHost.SampleId + "\",\"toggleIds\":[\"intro\"]}");
			Assert.True((bool) toggles["states"].Single()["expanded"]);
		}

		[Fact]
		public async Task RefusalOfUserEventsReachesTheHostAsUnauthorized()
		{
			using var host = new StartHost();
			// Same user with a wrong access secret, so requests signed with it are refused.
			await SignInAsync(host, new ServerUser(ServerUser.Default.ConsumerToken, ServerUser.Default.ConsumerSecret, ServerUser.Default.AccessToken, "wrong-secret"));
			// Subscribed before startSync so that a callback raised during it is not missed; any
			// unauthorized request is accepted.
			var unauthorized = WhenCallback(host, "unauthorized", request => true);

			await ValueAsync(host, "CoursesAppServicesApi", "startSync");

			// The first unauthorized callback must name UserEventManager as its client.
			Assert.Equal("UserEventManager", (string) (await WithinAsync(unauthorized))["clientName"]);
		}

		public void Dispose() => m_servers.Dispose();

		/// <summary>
		/// Signs the user in with the web services at the servers.
		/// </summary>
		private Task<JObject> SignInAsync(StartHost host, ServerUser user)
		{
			// The base address without its trailing slash; each service root is appended to it as
			// text.
			string servers = m_servers.BaseUri.AbsoluteUri.TrimEnd('/');
			// Unlike StartHost.SignInAsync, the database folder is "user" whatever the id, and the
			// credentials come from the given ServerUser.
			return ValueAsync(host, "CoursesAppApi", "initializeUser", new JObject
			{
				["userId"] = user.UserId,
				["databasePath"] = Path.Combine(host.Folder, "user"),
				["lorvinixSystemPath"] = Path.Combine(host.Folder, "books"),
				["licensesPath"] = Path.Combine(host.Folder, "user", "licenses"),
				["productId"] = "BackendTests",
				["appVersion"] = "1.0",
				["userAgent"] = "BackendTests/1.0",
				["consumerToken"] = user.ConsumerToken,
				["consumerSecret"] = user.ConsumerSecret,
				["accessToken"] = user.AccessToken,
				["accessSecret"] = user.AccessSecret,
				["notesApiUri"] = servers + StandInServers.NotesRoot,
				["guidedLearningApiUri"] = servers + StandInServers.GuidedLearningRoot,
				["preferencesSyncUri"] = servers + StandInServers.PreferencesRoot,
				["userEventApiUri"] = servers + StandInServers.UserEventsRoot,
				["currentLanguage"] = "en",
				["currentCulture"] = "en-US",
			}.ToString(Formatting.None));
		}

		/// <summary>
		/// Starts sync and returns the names of the clients the host was told synced successfully, once each of the
		/// three has.
		/// </summary>
		private static async Task<string[]> StartSyncAsync(StartHost host)
		{
			// The set is filled from callback threads, so every access to it is locked.
			var synced = new HashSet<string>();
			var all = WhenCallback(host, "syncClientStatusChanged", request =>
			{
				lock (synced)
				{
					// Only success statuses count, and the set counts a client reported twice only
					// once.
					if ((string) request["status"] == "success")
						synced.Add((string) request["clientName"]);
					// The predicate turns true once three distinct clients have succeeded, for
					// example GuidedLearning, NotesApi and Preferences.
					return synced.Count == 3;
				}
			});
			await ValueAsync(host, "CoursesAppServicesApi", "startSync");
			await WithinAsync(all);
			lock (synced)
				return synced.OrderBy(x => x, StringComparer.Ordinal).ToArray();
		}

		/// <summary>
		/// Completes with the request of the first callback of that method to the host that the predicate accepts.
		/// </summary>
		private static Task<JObject> WhenCallback(StartHost host, string method, Func<JObject, bool> accept)
		{
			// RunContinuationsAsynchronously keeps awaiting code off the thread that raises the
			// callback.
			var source = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
			host.Host.CallbackReceived += (api, callbackMethod, requestJson) =>
			{
				if (api == "CoursesCallbacksApi" && callbackMethod == method)
				{
					// The callback payload holds the request as a JSON string in its request
					// property, so it is parsed twice.
					var request = JObject.Parse((string) JObject.Parse(requestJson)["request"]);
					// After the first accepted request, TrySetResult leaves the task unchanged.
					if (accept(request))
						source.TrySetResult(request);
				}
			};
			return source.Task;
		}

		private static async Task<JObject> WithinAsync(Task<JObject> task)
		{
			// Fails if the task has not finished within 30 seconds; otherwise returns its result.
			Assert.Same(task, await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(30))));
			return await task;
		}

		private static async Task<JObject> ValueAsync(StartHost host, string api, string method, string requestJson = "{}")
		{
			var response = await host.CallAsync(api, method, requestJson);
			// Every call made through this helper must succeed, and the failure message names the
			// api and method and includes the response.
			Assert.True(response["error"] == null, api + " " + method + ": " + response);
			return (JObject) response["value"];
		}

		readonly StandInServers m_servers;
	}
}
