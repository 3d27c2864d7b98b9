// Stands in for Libronix.Utility.Threading.IWorkState (outside utility library): lets long work see that it was cancelled.
using System.Threading;

namespace Libronix.Utility.Threading
{
	public interface IWorkState
	{
		bool Canceled { get; }

		CancellationToken CancellationToken { get; }
	}
}
