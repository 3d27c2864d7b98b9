// Stands in for Libronix.Utility.DisposableService (outside utility library): a base class for disposable services.
using System;

namespace Libronix.Utility
{
	/// <summary>
	/// Calls <see cref="Dispose(bool)"/> once, with true, on the first <see cref="Dispose()"/>.
	/// </summary>
	public abstract class DisposableService : IDisposable
	{
		public void Dispose()
		{
			if (IsDisposed)
				return;
			IsDisposed = true;
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected bool IsDisposed { get; private set; }

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
