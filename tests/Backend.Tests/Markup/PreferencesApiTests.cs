/*
 * Sends preferences API requests through the shared request dispatcher as raw JSON strings, the
 * way a host would, and compares the exact JSON replies. CreateApi registers a caller whose lazily
 * built API wraps the given preferences manager. Call runs one request to completion and returns
 * the text handed to the reply callback. The first test writes through one manager, disposes it,
 * and reads back through a second manager on the same folder, so it checks what was persisted
 * rather than what stayed in memory.
 */
using System;
using Backend.Tests.Sync;
using Libronix.Utility.Preferences;
using Lorvinix.Preferences.Manager;
using Shared.Api;
using Shared.Api.Resources;
using Torbevex.PreferencesApi.v1;
using Xunit;

namespace Backend.Tests.Markup
{
	public class PreferencesApiTests
	{
		[Fact]
		public void ExpandedToggleIsStoredAndCollapsedToggleRemoved()
		{
			using var folder = new TestFolder();
			using (var manager = new PreferencesManager(folder.Path))
			{
				var api = CreateApi(manager);
				Call(api, "setResourceToggleStates", "{\"resourceId\":\"LLS:ESV\",\"states\":[{\"toggleId\":\"intro\",\"expanded\":true},{\"toggleId\":\"notes\",\"expanded\":true}]}");
				// A successful set is expected to answer with an empty value object.
				Assert.Equal("{\"value\":{}}", Call(api, "setResourceToggleStates", "{\"resourceId\":\"LLS:ESV\",\"states\":[{\"toggleId\":\"notes\",\"expanded\":false}]}"));
			}

			using (var manager = new PreferencesManager(folder.Path))
			{
				// The reply reports notes as expanded false even though its preference is gone
				// (asserted below), so a missing preference is read back as collapsed.
				Assert.Equal("{\"value\":{\"states\":[{\"toggleId\":\"intro\",\"expanded\":true},{\"toggleId\":\"notes\",\"expanded\":false}]}}",
					Call(CreateApi(manager), "getResourceToggleStates", "{\"resourceId\":\"LLS:ESV\",\"toggleIds\":[\"intro\",\"notes\"]}"));
				Assert.True(((IPreferencesManager) manager).GetPreferenceValue<bool?>("Resource/LLS:ESV/IsToggleExpanded/intro"));
				// Collapsing removes the stored key instead of writing false, while the expanded
				// toggle keeps its true value.
				Assert.Null(((IPreferencesManager) manager).GetPreferenceValue<bool?>("Resource/LLS:ESV/IsToggleExpanded/notes"));
			}
		}

		[Fact]
		public void RequestWithoutResourceIdIsAnsweredWithTheServiceError()
		{
			using var folder = new TestFolder();
			using var manager = new PreferencesManager(folder.Path);

			// A request without resourceId is expected to fail as InvalidRequest, with the error
			// object serialized in place of a value.
			Assert.Equal("{\"error\":{\"code\":\"InvalidRequest\",\"message\":\"The request field 'ResourceId' is required.\"}}",
				Call(CreateApi(manager), "getResourceToggleStates", "{\"toggleIds\":[\"intro\"]}"));
		}

		static SharedXamarinApi CreateApi(PreferencesManager manager)
		{
			var api = new SharedXamarinApi();
			api.RegisterApi(new PreferencesApiCaller(new Lazy<IPreferencesApi>(() => new PreferencesApi(manager))));
			return api;
		}

		static string Call(SharedXamarinApi api, string method, string json)
		{
			string response = null;
			// Blocking on the task keeps the tests synchronous; response stays null if the reply
			// callback is never called.
			api.HandleRequestAsync("PreferencesApi", method, json, () => { }, x => response = x).GetAwaiter().GetResult();
			return response;
		}
	}
}
