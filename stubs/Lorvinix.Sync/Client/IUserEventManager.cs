// Stands in for Lorvinix.Sync.Client.IUserEventManager (outside sync library): the store of user events (named events whose revision changes when something happens for the user on the server, e.g. the items of a sync service changed). A sync client reads the revision of the event named after its ShortName to know whether the server has changes.
using System;

namespace Lorvinix.Sync.Client
{
	public interface IUserEventManager
	{
		/// <summary>
		/// The latest known revision of the named event, or null if it is not known.
		/// </summary>
		Guid? GetEventRevision(string eventName);
	}
}
