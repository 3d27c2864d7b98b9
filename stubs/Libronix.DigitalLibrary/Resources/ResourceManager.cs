// Stands in for Libronix.DigitalLibrary (outside library): the base class of a resource manager, which opens books by
// id. A derived class finds and opens the books.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Libronix.Utility;
using Libronix.Utility.Threading;

namespace Libronix.DigitalLibrary
{
	public abstract class ResourceManager
	{
		/// <summary>
		/// Opens a book; null when the manager can't find it. The caller owns the returned book.
		/// </summary>
		public Resource OpenResource(string resourceId)
		{
			if (resourceId == null)
				return null;
			OpenResourceCore(resourceId, false, out var resource);
			return resource;
		}

		protected abstract HashSet<string> GetHiddenResourceIdsCore(IWorkState state);

		protected abstract long GetLatestRevisionNumberCore();

		protected abstract string GetResourceManagerIdCore();

		protected abstract ReadOnlyCollection<ResourceManagerRevision> GetRevisionsCore(long nOldestKnownRevision, int nMaxRevisions);

		protected abstract bool IsResourceHiddenCore(string strResourceId);

		protected abstract Scope OpenResourceCore(string strResourceId, bool bScoped, out Resource resource);
	}
}
