// Stands in for Libronix.Utility.Threading.AsyncMethodContext (outside utility library): the cancellation context of an async call.
using System.Threading;

namespace Libronix.Utility.Threading
{
	public sealed class AsyncMethodContext
	{
		public AsyncMethodContext(CancellationToken cancellationToken)
		{
			CancellationToken = cancellationToken;
			WorkState = Threading.WorkState.FromCancellationToken(cancellationToken);
		}

		public CancellationToken CancellationToken { get; }

		public IWorkState WorkState { get; }
	}
}
