/*
 * Checks that a call to an unregistered api is answered through the success callback with an
 * InvalidRequest error JSON, and that the registered callback is not invoked.
 */
using Shared.Api;
using Xunit;

namespace Backend.Tests.Utility
{
	public class SharedXamarinApiTests
	{
		[Fact]
		public void UnknownApiAnswersInvalidRequestThroughOnSuccess()
		{
			var api = new SharedXamarinApi();
			string response = null;
			bool registered = false;

			api.HandleRequestAsync("NoSuchApi", "delay", "{}", () => registered = true, json => response = json).GetAwaiter().GetResult();

			Assert.False(registered);
			Assert.Equal("{\"error\":{\"code\":\"InvalidRequest\",\"message\":\"Call to method delay on unregistered api NoSuchApi.\"}}", response);
		}
	}
}
