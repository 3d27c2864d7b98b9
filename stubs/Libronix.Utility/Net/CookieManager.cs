// Stands in for Libronix.Utility.Net.CookieManager (outside utility library): cookies shared by the requests of one factory.
using System.Net;

namespace Libronix.Utility.Net
{
	public sealed class CookieManager
	{
		public CookieContainer CookieContainer { get; } = new CookieContainer();
	}
}
