// Stands in for Libronix.Utility.Threading.WorkState (outside utility library): IWorkState over a CancellationToken.
using System.Threading;

namespace Libronix.Utility.Threading
{
	public sealed class WorkState : IWorkState
	{
		/// <summary>
		/// A work state that is never cancelled.
		/// </summary>
		public static readonly IWorkState None = new WorkState(CancellationToken.None);

		public static IWorkState FromCancellationToken(CancellationToken cancellationToken) => new WorkState(cancellationToken);

		public bool Canceled => CancellationToken.IsCancellationRequested;

		public CancellationToken CancellationToken { get; }

		WorkState(CancellationToken cancellationToken)
		{
			CancellationToken = cancellationToken;
		}
	}
}
