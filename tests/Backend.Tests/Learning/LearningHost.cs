/*
 * Hosts the learning API for tests over a guided-learning manager. The manager's template client
 * reaches, through in-process HTTP, a ServiceDouble that answers from the Templates list. Requests
 * go through LearningApiCaller by method name and JSON. Each callback the API raises is recorded
 * in Callbacks and then resolved with an empty value. A host made without a folder creates its own
 * TestFolder and removes it on Dispose; a host given a folder only reuses it, which lets a second
 * host reopen what a first one stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Backend.Tests.Facility;
using Backend.Tests.Sync;
using Facility.Core;
using Libronix.DigitalLibrary.GuidedLearning;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Shared.Api;
using Shared.Api.Resources;
using Torbevex.GuidedLearningApi.v1;
using Torbevex.GuidedLearningApi.v1.Http;
using ILearningApi = Torbevex.LearningApi.v1.ILearningApi;
using Xunit;

namespace Backend.Tests.Learning
{
	/// <summary>
	/// Plays the host around LearningApiCaller: templates come from Torbevex.GuidedLearningApi.v1's handler over a test
	/// double, and each overviewPlanInfosChanged callback is answered through resolveCallback.
	/// </summary>
	internal sealed class LearningHost : IDisposable
	{
		public LearningHost(string folder = null, IGuidedLearningTemplateRequirementChecker checker = null)
		{
			m_ownFolder = folder == null ? new TestFolder() : null;
			Folder = folder ?? m_ownFolder.Path;
			// Every call is treated as a template request, because the responder casts the request
			// to GetTemplatesRequestDto without checking the method name.
			var api = ServiceDouble<IGuidedLearningApi>.Create((name, request) => GetTemplates((GetTemplatesRequestDto) request), new List<object>());
			Manager = new GuidedLearningManager(new GuidedLearningManagerSettings { GuidedLearningManagerPath = Folder });
			Manager.SetTemplateClient(new GuidedLearningTemplateClient(InProcessHttp.Over(new GuidedLearningApiHttpHandler(api, InProcessHttp.HandlerSettings))));
			if (checker != null)
				Manager.SetRequirementChecker(checker);
			m_callbacksApi = new CoursesCallbacksApi(callback =>
			{
				Callbacks.Add(callback.Method + " " + JObject.Parse(callback.Request)["request"]);
				// The token pairs the answer sent to resolveCallback with the pending callback.
				var token = (long) JObject.Parse(callback.Request)["token"];
				var answer = new JObject { ["token"] = token, ["result"] = "{\"value\":{}}" }.ToString();
				Task.Run(() => m_resolution.ExecuteMethodAsync("resolveCallback", answer));
			});
			// The lambda reads the field only when first used, by which time the callbacks API
			// above is assigned.
			m_resolution = new CoursesCallbacksResolutionCaller(new Lazy<CoursesCallbacksApi>(() => m_callbacksApi));
			m_caller = new LearningApiCaller(new Lazy<ILearningApi>(() => new LearningApi(Manager, m_callbacksApi)));
		}

		public string Folder { get; }
		public GuidedLearningManager Manager { get; }
		public List<GuidedLearningTemplateDto> Templates { get; } = new List<GuidedLearningTemplateDto>();
		public List<string> Callbacks { get; } = new List<string>();

		public async Task<JObject> CallAsync(string method, string json) =>
			JsonConvert.DeserializeObject<JObject>(await m_caller.ExecuteMethodAsync(method, json), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });

		public async Task<JToken> ValueAsync(string method, string json)
		{
			var result = await CallAsync(method, json);
			// On an error reply, the whole reply becomes the assertion message.
			Assert.True(result["error"] == null, result.ToString());
			return result["value"];
		}

		public void Dispose()
		{
			m_caller.Dispose();
			m_callbacksApi.Dispose();
			Manager.Dispose();
			// The folder goes last, after everything that used it is disposed; a folder passed in
			// by the caller is left alone.
			m_ownFolder?.Dispose();
		}

		/// <summary>
		/// Each divisions array becomes one session division of screen indexes; with none, the list
		/// is empty.
		/// </summary>
		public static GuidedLearningTemplateDto Template(string token, string version, IReadOnlyList<GuidedLearningTemplateEntryDto> entries, params int[][] divisions) =>
			new GuidedLearningTemplateDto
			{
				Token = token,
				Version = version,
				Title = "Course " + token,
				Language = "en",
				Entries = entries,
				SessionDivisions = divisions.Select(x => new GuidedLearningTemplateSessionDivisionDto { ScreenIndexes = x }).ToList(),
			};

		public static IReadOnlyList<GuidedLearningTemplateEntryDto> Screens(params string[] titles) => titles.Select(Screen).ToList();

		public static GuidedLearningTemplateEntryDto Screen(string title) =>
			new GuidedLearningTemplateEntryDto
			{
				Kind = GuidedLearningTemplateEntryKind.Screen,
				Screen = new GuidedLearningTemplateScreenDto { Title = title, Kind = GuidedLearningTemplateScreenKind.Command, Category = "study", Command = new GuidedLearningTemplateScreenCommandDto { Value = "command:" + title } },
			};

		public static GuidedLearningTemplateEntryDto Heading(string title, params GuidedLearningTemplateEntryDto[] entries) =>
			new GuidedLearningTemplateEntryDto { Kind = GuidedLearningTemplateEntryKind.Heading, Heading = new GuidedLearningTemplateHeadingDto { Title = title, Entries = entries } };

		ServiceResult<GetTemplatesResponseDto> GetTemplates(GetTemplatesRequestDto request)
		{
			// Tokens is a comma-separated list; when it is absent, every template is returned.
			var tokens = request.Tokens?.Split(',');
			return ServiceResult.Success(new GetTemplatesResponseDto { Templates = Templates.Where(x => tokens == null || tokens.Contains(x.Token)).ToList() });
		}

		readonly TestFolder m_ownFolder;
		readonly CoursesCallbacksApi m_callbacksApi;
		readonly CoursesCallbacksResolutionCaller m_resolution;
		readonly LearningApiCaller m_caller;
	}
}
