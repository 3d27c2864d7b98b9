// Stands in for LorvinixAuthenticationWebServiceResponse of the outside utility library: a response base for services behind sign-in.
namespace Libronix.Utility.Net
{
	/// <summary>
	/// A response of a service that needs a signed-in user: a 401 answer sets <see cref="Unauthorized"/>.
	/// </summary>
	public abstract class LorvinixAuthenticationWebServiceResponse : AutoWebServiceResponse
	{
		public bool Unauthorized { get; set; }
	}
}
