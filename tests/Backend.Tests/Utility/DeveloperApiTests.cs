/*
 * Exercises DeveloperApi through a SharedXamarinApi with only that api registered. A direct delay
 * request answers with an empty value, and a pending delay is cancelled when the api is removed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Api;
using Shared.Api.Resources;
using Shared.Api.Test;
using Torbevex.DeveloperApi.v1;
using Xunit;

namespace Backend.Tests.Utility
{
	public class DeveloperApiTests
	{
		[Fact]
		public void DelayAnswersThroughSharedXamarinApi()
		{
			var api = CreateApi();
			string response = null;
			bool registered = false;

			// The first callback marks that the api was found, and the second receives the
			// response JSON.
			api.HandleRequestAsync("DeveloperApi", "delay", "{\"milliseconds\":10}", () => registered = true, json => response = json).GetAwaiter().GetResult();

			Assert.True(registered);
			Assert.Equal("{\"value\":{}}", response);
		}

		[Fact]
		public void RemovingTheApiCancelsAPendingDelay()
		{
			var api = CreateApi();
			var harness = new DeveloperApiTestHarness(api, new TaskRunTestExecutor());

			var pending = harness.DelayAsync(new DelayRequestDto { Milliseconds = 60000 });
			// Waits until the delay is registered, so that RemoveApis has a pending call to
			// cancel.
			pending.Registered.Wait(TimeSpan.FromSeconds(10));
			api.RemoveApis(new List<string> { "DeveloperApi" });

			var ex = Record.Exception(() => pending.Task.Wait(TimeSpan.FromSeconds(10)));
			// Task.Wait wraps the cancellation in an AggregateException.
			Assert.IsType<TaskCanceledException>(Assert.IsType<AggregateException>(ex).InnerException);
		}

		static SharedXamarinApi CreateApi()
		{
			var api = new SharedXamarinApi();
			api.RegisterApi(new DeveloperApiCaller(new Lazy<IDeveloperApi>(() => new DeveloperApi())));
			return api;
		}
	}
}
