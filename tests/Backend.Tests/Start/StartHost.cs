using System;
using System.IO;
using System.Threading.Tasks;
using Backend.Tests.Sync;
using Host;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend.Tests.Start
{
	/// <summary>
	/// The start's host (host/AppHost) over a books folder holding the sample book, with a database folder per user
	/// under one temporary folder.
	/// </summary>
	internal sealed class StartHost : IDisposable
	{
		public const string SampleId = "LLS:SAMPLEKJV";

		public StartHost()
		{
			Directory.CreateDirectory(Path.Combine(Folder, "books"));
			File.Copy(Path.Combine(AppContext.BaseDirectory, "SampleBooks", "sample-kjv.book"), Path.Combine(Folder, "books", "sample-kjv.book"));
			Host = new AppHost(Path.Combine(Folder, "books"), m_output);
		}

		public string Folder => m_folder.Path;

		public AppHost Host { get; }

		/// <summary>
		/// What the host printed, in order: responses, callbacks.
		/// </summary>
		public string[] Output
		{
			get
			{
				lock (m_output)
					return m_output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		/// <summary>
		/// Sends a request as the host does and returns the parsed response.
		/// </summary>
		public async Task<JObject> CallAsync(string api, string method, string requestJson = "{}") =>
			JsonConvert.DeserializeObject<JObject>(await Host.SendAsync(api, method, requestJson), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });

		/// <summary>
		/// Signs the user in with their databases in their own folder; the web services point at a closed loopback port.
		/// </summary>
		public Task<JObject> SignInAsync(int userId) => CallAsync("CoursesAppApi", "initializeUser", new JObject
		{
			["userId"] = userId,
			["databasePath"] = Path.Combine(Folder, "user-" + userId),
			["lorvinixSystemPath"] = Path.Combine(Folder, "books"),
			["licensesPath"] = Path.Combine(Folder, "user-" + userId, "licenses"),
			["productId"] = "BackendTests",
			["appVersion"] = "1.0",
			["userAgent"] = "BackendTests/1.0",
			["consumerToken"] = "backend-host",
			["consumerSecret"] = "host-secret",
			["accessToken"] = "user-" + userId,
			["accessSecret"] = "user-" + userId + "-secret",
			["guidedLearningApiUri"] = "http://127.0.0.1:9/guidedlearning",
			["preferencesSyncUri"] = "http://127.0.0.1:9/preferences",
			["notesApiUri"] = "http://127.0.0.1:9/notes",
			["userEventApiUri"] = "http://127.0.0.1:9/userevents",
			["currentLanguage"] = "en",
			["currentCulture"] = "en-US",
		}.ToString(Formatting.None));

		public void Dispose()
		{
			Host.CoursesAppApi.Dispose();
			m_folder.Dispose();
		}

		readonly TestFolder m_folder = new TestFolder();
		readonly StringWriter m_output = new StringWriter();
	}
}
