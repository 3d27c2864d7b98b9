// Part of the stand-in servers (stubs/Servers), standing in for the user events web service's storage: one user's
// events, each with the revision it took when last raised (a new GUID each time). The sync services raise the event
// named after the sync client (e.g. "NotesApi") when they store a change, so the user's other devices see it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Servers
{
	public sealed class UserEvents
	{
		public void Raise(IEnumerable<string> names)
		{
			lock (m_lock)
			{
				foreach (string name in names)
					m_revisions[name] = Guid.NewGuid();
				m_version++;
			}
		}

		/// <summary>
		/// The events by name, and the entity tag of this state of them.
		/// </summary>
		public (IReadOnlyDictionary<string, Guid> Revisions, string ETag) Get()
		{
			lock (m_lock)
				return (m_revisions.ToDictionary(x => x.Key, x => x.Value), "\"" + m_version.ToString(CultureInfo.InvariantCulture) + "\"");
		}

		readonly object m_lock = new object();
		readonly Dictionary<string, Guid> m_revisions = new Dictionary<string, Guid>(StringComparer.Ordinal);
		long m_version;
	}
}
