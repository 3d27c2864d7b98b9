/*
 * Reader's edition interlinear settings stored together as one preference. Each member is
 * nullable, so DefaultValueHandling.Ignore drops only null values: a setting never chosen is
 * absent from the JSON, while an explicit false or a threshold of 0 is still written and read
 * back.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Resources
{
	public class ReadersEditionInterlinearPreference
	{
		public ReadersEditionInterlinearPreference()
		{
		}

		[JsonProperty("expanded", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool? IsExpanded { get; set; }

		[JsonProperty("enabled", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool? IsEnabled { get; set; }

		[JsonProperty("freqEnabled", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool? IsFrequencyFilterEnabled { get; set; }

		[JsonProperty("freqThresh", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public int? FrequencyFilterThreshold { get; set; }

		[JsonProperty("wordListExpanded", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool? IsWordListExpanded { get; set; }

		[JsonProperty("wordListEnabled", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool? IsWordListFilterEnabled { get; set; }

		/// <summary>
		/// A null list leaves out the "wordListIds" key.
		/// </summary>
		[JsonProperty("wordListIds", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public ReadOnlyCollection<string> WordListFilterDocumentIds { get; set; }
	}
}
