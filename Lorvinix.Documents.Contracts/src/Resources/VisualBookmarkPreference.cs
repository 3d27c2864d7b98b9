/*
 * One visual bookmark stored as JSON.
 */
using System;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Resources
{
	public class VisualBookmarkPreference
	{
		/// <summary>
		/// An Elapsed of 0 is the int default, so it is left out of the output; a default(DateTime)
		/// modification date is dropped the same way.
		/// </summary>
		[JsonProperty("lap", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public int Elapsed { get; set; }

		[JsonProperty("mod", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateTimeUtcJsonConverter))]
		public DateTime LastModified { get; set; }

		[JsonProperty("pos", NullValueHandling = NullValueHandling.Ignore)]
		public string Position { get; set; }
	}
}
