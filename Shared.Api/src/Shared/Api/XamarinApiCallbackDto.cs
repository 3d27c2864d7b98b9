/*
 * Plain holder pairing an api name, a method name and a request string.
 */
namespace Shared.Api
{
	public sealed class XamarinApiCallbackDto
	{
		public string Api { get; set; }
		public string Method { get; set; }
		public string Request { get; set; }
	}
}
