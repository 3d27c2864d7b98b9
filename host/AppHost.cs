using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Api;
using Android.Runtime;
using NativeEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shared.Api;

namespace Host
{
	/// <summary>
	/// Does the Android host's part: builds SharedXamarinApi and CoursesAppApi with the native stand-in, sends requests
	/// and prints what comes back through Android.Api's receivers, and answers each callback through
	/// CoursesCallbacksResolution.resolveCallback (getPathForResource from the books folder, the others with success).
	/// </summary>
	public sealed class AppHost
	{
		public AppHost(string booksFolder, TextWriter output)
		{
			m_output = output;
			m_books = ReadBooks(booksFolder);
			SharedApi = new SharedXamarinApi();
			var callback = Bind<XamarinApiCallback>(new CallbackReceiver(OnCallback));
			CoursesAppApi = new CoursesAppApi(SharedApi, new BookFileEngine(), dto => callback.HandleCallback(dto.Api, dto.Method, dto.Request), () => new HttpClientHandler());
		}

		public SharedXamarinApi SharedApi { get; }

		public CoursesAppApi CoursesAppApi { get; }

		/// <summary>
		/// Raised for each callback the back end sends (api, method, request), before it is answered.
		/// </summary>
		public event Action<string, string, string> CallbackReceived;

		/// <summary>
		/// Holds a host object as the back end holds what Java hands it: through its Android.Api binding.
		/// </summary>
		public static T Bind<T>(T hostObject) where T : Java.Lang.Object => Java.Lang.Object.GetObject<T>(hostObject.Handle, JniHandleOwnership.DoNotTransfer);

		/// <summary>
		/// Sends one request as the host does and returns the response (null when cancelled); an exception of the back
		/// end is printed and rethrown.
		/// </summary>
		public async Task<string> SendAsync(string api, string method, string requestJson)
		{
			string result = null;
			using var receiver = new ResponseReceiver(json =>
			{
				result = json;
				Print("response " + api + " " + method + " " + json);
			});
			using var response = Bind<XamarinApiResponse>(receiver);
			try
			{
				await SharedApi.HandleRequestAsync(api, method, requestJson, onSuccess: response.Success, onCancelled: () => Print("cancelled " + api + " " + method));
			}
			catch (Exception ex)
			{
				Print("exception " + api + " " + method + " " + ex.GetType().FullName + ": " + ex.Message);
				throw;
			}
			return result;
		}

		public void Print(string line)
		{
			lock (m_output)
			{
				m_output.WriteLine(line);
				m_output.Flush();
			}
		}

		private void OnCallback(string api, string method, string request)
		{
			Print("callback " + api + " " + method + " " + request);
			CallbackReceived?.Invoke(api, method, request);
			Task.Run(() => AnswerAsync(api, method, request));
		}

		private async Task AnswerAsync(string api, string method, string requestJson)
		{
			var request = JObject.Parse(requestJson);
			string result = "{\"value\":{}}";
			if (api == "CoursesCallbacksApi" && method == "getPathForResource")
			{
				string resourceId = (string) JObject.Parse((string) request["request"])["resourceId"];
				result = resourceId != null && m_books.TryGetValue(resourceId, out var path)
					? new JObject { ["value"] = new JObject { ["resourceId"] = resourceId, ["resourcePath"] = path } }.ToString(Formatting.None)
					: "{\"error\":{\"code\":\"NotFound\",\"message\":\"No book " + resourceId + " in the books folder.\"}}";
			}
			var answer = new JObject { ["token"] = request["token"], ["result"] = result };
			try
			{
				await SendAsync("CoursesCallbacksResolution", "resolveCallback", answer.ToString(Formatting.None));
			}
			catch (Exception)
			{
				// printed by SendAsync
			}
		}

		private static Dictionary<string, string> ReadBooks(string folder)
		{
			var books = new Dictionary<string, string>();
			foreach (var path in Directory.GetFiles(Path.GetFullPath(folder), "*.book"))
			{
				try
				{
					books[BookFile.Read(path).ResourceId] = path;
				}
				catch (FormatException)
				{
				}
			}
			return books;
		}

		readonly TextWriter m_output;
		readonly Dictionary<string, string> m_books;
	}
}
