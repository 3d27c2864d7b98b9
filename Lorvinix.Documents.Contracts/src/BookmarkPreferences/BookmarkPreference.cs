/*
 * Holds one bookmark's title, command and resource id as a JSON object, leaving out any property
 * that is null when it is serialized.
 */
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.BookmarkPreferences
{
	public class BookmarkPreference
	{
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("command", NullValueHandling = NullValueHandling.Ignore)]
		public string Command { get; set; }

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }
	}
}
