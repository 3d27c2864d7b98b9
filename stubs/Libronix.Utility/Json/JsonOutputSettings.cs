// Stands in for Libronix.Utility.Json.JsonOutputSettings (outside utility library): how JSON is written.
namespace Libronix.Utility.Json
{
	public sealed class JsonOutputSettings
	{
		/// <summary>
		/// Writes indented JSON when true; compact JSON otherwise.
		/// </summary>
		public bool IsIndented { get; set; }
	}
}
