// Stands in for Libronix.DigitalLibrary (outside library): keeps a book open while the scope lasts.
using System;

namespace Libronix.DigitalLibrary
{
	/// <summary>
	/// Counts the book as in use until disposed (see <see cref="Resource.KeepAliveCount"/>).
	/// </summary>
	public sealed class KeepAliveScope : IDisposable
	{
		public KeepAliveScope(Resource resource)
		{
			m_resource = resource ?? throw new ArgumentNullException(nameof(resource));
			m_resource.AddKeepAlive(1);
		}

		public void Dispose()
		{
			m_resource?.AddKeepAlive(-1);
			m_resource = null;
		}

		private Resource m_resource;
	}
}
