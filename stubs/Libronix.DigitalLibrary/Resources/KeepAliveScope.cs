// Stands in for Libronix.DigitalLibrary (outside library): keeps a book open while the scope lasts.
using System;

namespace Libronix.DigitalLibrary
{
	/// <summary>
	/// The stand-in never closes a book, so the scope has nothing to count or release.
	/// </summary>
	public sealed class KeepAliveScope : IDisposable
	{
		public KeepAliveScope(Resource resource)
		{
			if (resource == null)
				throw new ArgumentNullException(nameof(resource));
		}

		public void Dispose()
		{
		}
	}
}
