using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using NativeEngine;
using Newtonsoft.Json.Linq;
using Shared.Api;
using Shared.Api.Resources;
using Backend.Tests.Sync;
using Torbevex.ResourcesApi.v1;

namespace Backend.Tests.Books
{
	/// <summary>
	/// Does the host's part for the books tests: builds ResourcesApi over the book-file engine as the app joins it,
	/// registers its caller and the callback resolution, and answers the back end's getPathForResource callbacks from
	/// a folder of books, through CoursesCallbacksResolution.resolveCallback.
	/// </summary>
	internal sealed class BooksHost : IDisposable
	{
		public const string SampleId = "LLS:SAMPLEKJV";

		public BooksHost()
		{
			Folder = m_folder.Path;
			AddBook(SampleId, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SampleBooks", "sample-kjv.book")));

			var native = new XamarinApiNative(new BookFileEngine());
			native.Initialize(Folder);
			m_callbacks = new CoursesCallbacksApi(dto => Task.Run(() => AnswerCallbackAsync(dto.Api, dto.Method, dto.Request)));
			var resourcesApi = new ResourcesApi(new ResourceManager(m_callbacks, native), native);
			SharedApi.RegisterApi(new ResourcesApiCaller(new Lazy<IResourcesApi>(() => resourcesApi)));
			SharedApi.RegisterApi(new CoursesCallbacksResolutionCaller(new Lazy<CoursesCallbacksApi>(() => m_callbacks)));
		}

		public SharedXamarinApi SharedApi { get; } = new SharedXamarinApi();

		public string Folder { get; }

		public string SamplePath => m_paths[SampleId];

		/// <summary>
		/// The resource ids the back end asked the host for, in order.
		/// </summary>
		public List<string> AskedFor { get; } = new List<string>();

		public string AddBook(string resourceId, string text)
		{
			string path = Path.Combine(Folder, resourceId.Replace(':', '_') + ".book");
			File.WriteAllText(path, text);
			m_paths[resourceId] = path;
			return path;
		}

		/// <summary>
		/// Sends a request as the host does and returns the JSON response.
		/// </summary>
		public async Task<JObject> CallAsync(string api, string method, string requestJson)
		{
			string response = null;
			await SharedApi.HandleRequestAsync(api, method, requestJson, onSuccess: json => response = json);
			return JObject.Parse(response);
		}

		public Task<JObject> CallResourcesAsync(string method, string requestJson) => CallAsync("ResourcesApi", method, requestJson);

		public void Dispose()
		{
			m_callbacks.Dispose();
			SharedApi.RemoveApis();
			m_folder.Dispose();
		}

		private async Task AnswerCallbackAsync(string api, string method, string requestJson)
		{
			var request = JObject.Parse(requestJson);
			string result = "{\"error\":{\"code\":\"InvalidRequest\"}}";
			if (api == "CoursesCallbacksApi" && method == "getPathForResource")
			{
				string resourceId = (string) JObject.Parse((string) request["request"])["resourceId"];
				lock (AskedFor)
					AskedFor.Add(resourceId);
				result = m_paths.TryGetValue(resourceId, out var path)
					? new JObject { ["value"] = new JObject { ["resourceId"] = resourceId, ["resourcePath"] = path } }.ToString()
					: "{\"error\":{\"code\":\"NotFound\",\"message\":\"No such book.\"}}";
			}
			var answer = new JObject { ["token"] = request["token"], ["result"] = result };
			await SharedApi.HandleRequestAsync("CoursesCallbacksResolution", "resolveCallback", answer.ToString());
		}

		private readonly CoursesCallbacksApi m_callbacks;
		private readonly TestFolder m_folder = new TestFolder();
		private readonly Dictionary<string, string> m_paths = new Dictionary<string, string>();
	}
}
