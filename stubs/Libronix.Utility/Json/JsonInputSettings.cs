// Stands in for Libronix.Utility.Json.JsonInputSettings (outside utility library): how JSON is read.
namespace Libronix.Utility.Json
{
	public sealed class JsonInputSettings
	{
		/// <summary>
		/// When false (the default), a JSON property with no matching member is an error.
		/// </summary>
		public bool IgnoresExtraProperties { get; set; }
	}
}
