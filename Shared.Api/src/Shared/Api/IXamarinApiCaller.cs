/*
 * Declares a named caller that runs methods by name on JSON request strings, returning results
 * asynchronously.
 */
using System.Threading.Tasks;

namespace Shared.Api
{
	public interface IXamarinApiCaller
	{
		string Name { get; }

		Task<string> ExecuteMethodAsync(string name, string requestJson);

		void Dispose();
	}
}
