// Stands in for Libronix.Utility.Scope (outside utility library): a disposable that runs an action once.
using System;
using System.Threading;

namespace Libronix.Utility
{
	/// <summary>
	/// Runs an action (or disposes an object) once, when disposed.
	/// </summary>
	public sealed class Scope : IDisposable
	{
		public static readonly Scope Empty = new Scope(null);

		public static Scope Create(Action onDispose) => new Scope(onDispose);

		public static Scope Create(IDisposable disposable) => new Scope(disposable == null ? null : disposable.Dispose);

		public void Dispose() => Interlocked.Exchange(ref m_onDispose, null)?.Invoke();

		Scope(Action onDispose)
		{
			m_onDispose = onDispose;
		}

		Action m_onDispose;
	}
}
