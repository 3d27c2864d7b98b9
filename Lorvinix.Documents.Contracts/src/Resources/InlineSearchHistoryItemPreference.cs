/*
 * Carries one inline search history entry; a null or unset field is left out of the JSON.
 */
using System;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Resources
{
	public sealed class InlineSearchHistoryItemPreference
	{
		[JsonProperty("title", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// An unset date equals default(DateTime), so Ignore omits it.
		/// </summary>
		[JsonProperty("date", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeUtcJsonConverter))]
		public DateTime CreationDate { get; set; }

		[JsonProperty("params", NullValueHandling = NullValueHandling.Ignore)]
		public ParametersDictionary SettingsParameters { get; set; }
	}
}
