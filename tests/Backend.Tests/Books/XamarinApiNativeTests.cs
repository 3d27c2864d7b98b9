/*
 * Registers a caller for the native engine over the book-file engine on a fresh SharedXamarinApi,
 * then reads exact text from the sample book through the test harness.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using NativeEngine;
using Shared.Api;
using Shared.Api.Resources;
using Shared.Api.Test;
using Torbevex.XamarinApiNative.v1;
using Xunit;

namespace Backend.Tests.Books
{
	/// <summary>
	/// The native engine's methods as the host reaches them: api "XamarinApiNative" through XamarinApiNativeTestHarness.
	/// </summary>
	public sealed class XamarinApiNativeTests
	{
		[Fact]
		public async Task ExactTextOfTheSampleBookThroughTheHarness()
		{
			var shared = new SharedXamarinApi();
			shared.RegisterApi(new XamarinApiNativeCaller(new Lazy<IXamarinApiNative>(() => new XamarinApiNative(new BookFileEngine()))));
			var harness = new XamarinApiNativeTestHarness(shared, new TaskRunTestExecutor());
			string path = Path.Combine(AppContext.BaseDirectory, "SampleBooks", "sample-kjv.book");

			// This reads characters [6, 22) of article 1, which are "For God so loved".
			var pending = harness.GetExactTextAsync(new GetExactTextRequestDto { ResourceFilePath = path, Article = 1, Start = 6, End = 22 });

			Assert.Equal("For God so loved", (await pending.Task).Value.Text);
			// The pending call's Registered task is awaited after the result, so the test also
			// requires that the call was registered.
			await pending.Registered;
		}
	}
}
