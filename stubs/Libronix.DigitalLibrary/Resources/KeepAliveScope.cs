// Stands in for Libronix.DigitalLibrary (outside library): keeps a book open while the scope lasts.
using System;

namespace Libronix.DigitalLibrary
{
	/// <summary>
	/// Holds the book until disposed; the stand-in never closes a book, so holding it is all the scope does.
	/// </summary>
	public sealed class KeepAliveScope : IDisposable
	{
		public KeepAliveScope(Resource resource)
		{
			m_resource = resource ?? throw new ArgumentNullException(nameof(resource));
		}

		public void Dispose()
		{
			m_resource = null;
		}

		private Resource m_resource;
	}
}
