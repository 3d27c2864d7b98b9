/*
 * Checks that a 500 response from a LoopbackServer makes GetEvents throw a WebServiceException
 * carrying that status.
 */
using Libronix.Utility.Net;
using Lorvinix.UserEvents.Client;
using Xunit;

namespace Backend.Tests.Utility
{
	public class UserEventServiceClientTests
	{
		[Fact]
		public void UnmappedStatusThrows()
		{
			using var server = new LoopbackServer(context => context.Response.StatusCode = 500);
			var client = new UserEventServiceClient(server.BaseUri, new UserEventServiceClientSettings());

			var ex = Assert.Throws<WebServiceException>(() => client.GetEvents());
			Assert.Equal(System.Net.HttpStatusCode.InternalServerError, ex.StatusCode);
		}
	}
}
