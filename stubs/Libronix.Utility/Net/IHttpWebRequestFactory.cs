// Stands in for Libronix.Utility.Net.IHttpWebRequestFactory (outside utility library).
using System;
using System.Net;

namespace Libronix.Utility.Net
{
	public interface IHttpWebRequestFactory
	{
		HttpWebRequest CreateHttpWebRequest(Uri uri);

		HttpWebRequest CreateHttpWebRequest(Uri uri, HttpWebRequestSettings settings);
	}
}
