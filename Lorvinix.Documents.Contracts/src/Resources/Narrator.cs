/*
 * Narrator choice stored as JSON; the resource id is omitted when null and the system flag when
 * false.
 */
namespace Lorvinix.Documents.Contracts.Resources
{
	public class Narrator
	{
		public Narrator()
		{
		}

		[Newtonsoft.Json.JsonProperty("res", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[Newtonsoft.Json.JsonProperty("system", DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
		public bool IsSystem { get; set; }
	}
}
