/*
 * Saved place in a resource, written under short JSON keys; every member is a string or nullable
 * and is left out when null, so only the parts that were set are stored.
 */
using Libronix.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Resources
{
	public class ResourceNavigationPosition
	{
		public ResourceNavigationPosition()
		{
		}

		[JsonProperty("pos", NullValueHandling = NullValueHandling.Ignore)]
		public string SavedResourcePosition { get; set; }

		[JsonProperty("ms", NullValueHandling = NullValueHandling.Ignore)]
		public string SavedResourceMilestone { get; set; }

		[JsonProperty("mse", NullValueHandling = NullValueHandling.Ignore)]
		public string SavedResourceMilestoneEnd { get; set; }

		[JsonProperty("ref", NullValueHandling = NullValueHandling.Ignore)]
		public string Reference { get; set; }

		[JsonProperty("hw", NullValueHandling = NullValueHandling.Ignore)]
		public string Headword { get; set; }

		/// <summary>
		/// Nullable, so a headword with no known language simply omits "lang".
		/// </summary>
		[JsonProperty("lang", NullValueHandling = NullValueHandling.Ignore)]
		public LanguageName? HeadwordLanguage { get; set; }
	}
}
