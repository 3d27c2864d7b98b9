/*
 * Writes custom metadata for one resource to the servers' metadata endpoint and reads it back with
 * the same client, which uses the first server user's OAuth credentials.
 */
using System;
using System.Threading.Tasks;
using Libronix.Utility.Json.Web;
using Libronix.Utility.OAuth;
using Lorvinix.Documents.CustomResourceMetadata.Client;
using Lorvinix.Documents.CustomResourceMetadata.Client.Dtos;
using Servers;
using Xunit;

namespace Backend.Tests.Servers
{
	public class ResourceMetadataTests
	{
		[Fact]
		public async Task MetadataSetThenGetAgainstServers()
		{
			using var servers = new StandInServers();
			servers.Start();
			var user = servers.Users[0];
			// The trailing slash keeps relative request paths under the metadata root when they
			// are joined to this URI.
			var client = new CustomResourceMetadataClient(new Uri(servers.BaseUri, StandInServers.ResourceMetadataRoot + "/"), new JsonWebServiceClientSettings(),
				OAuthUtility.CreateAuthorizationHeaderValue(user.ConsumerToken, user.ConsumerSecret, user.AccessToken, user.AccessSecret));

			var update = await client.UpdateMetadataAsync("LLS:ESV", new UpdateCustomResourceMetadataDto { Rating = 4, Title = "My ESV" });
			var metadata = (await client.GetSpecificMetadataAsync("LLS:ESV")).OK;

			// The update is expected to answer with no content, and the read to return the rating
			// and title that were set, with an empty tag list.
			Assert.True(update.NoContent);
			Assert.Equal("LLS:ESV", metadata.ResourceId);
			Assert.Equal(4, metadata.Rating);
			Assert.Equal("My ESV", metadata.Title);
			Assert.Empty(metadata.Tags);
		}
	}
}
