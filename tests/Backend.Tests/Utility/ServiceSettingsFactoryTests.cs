/*
 * Runs every aspect of the factory's settings on a request and checks that exactly one non-empty
 * Accept-Language value is set under the standard header name.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using Shared.Api;
using Xunit;

namespace Backend.Tests.Utility
{
	public class ServiceSettingsFactoryTests
	{
		[Fact]
		public void RequestsCarryTheAcceptLanguageHeader()
		{
			var settings = new ServiceSettingsFactory("tests", "ck", "cs", null, null, () => new HttpClientHandler()).Create("http://127.0.0.1:8080/v1/");
			var request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1:8080/v1/notes");

			foreach (var aspect in settings.Aspects)
				aspect.RequestReadyAsync(request, null, CancellationToken.None).GetAwaiter().GetResult();

			Assert.True(request.Headers.TryGetValues("Accept-Language", out var values));
			Assert.NotEmpty(values.Single());
			// No header named AcceptLanguage, without the hyphen, may appear.
			Assert.False(request.Headers.Contains("AcceptLanguage"));
		}
	}
}
