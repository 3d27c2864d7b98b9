// Stands in for Libronix.Utility.DisposableUtility (outside utility library).
using System;

namespace Libronix.Utility
{
	public static class DisposableUtility
	{
		/// <summary>
		/// Disposes the object (when not null) and sets the reference to null.
		/// </summary>
		public static void Dispose<T>(ref T disposable) where T : class, IDisposable
		{
			var value = disposable;
			disposable = null;
			value?.Dispose();
		}
	}
}
