/*
 * Pairs a request's result task with a second, untyped Registered task; the constructor rejects
 * null for either.
 */
using System;
using System.Threading.Tasks;

namespace Shared.Api.Test
{
	public class PendingRequest<T>
	{
		public PendingRequest(Task<T> task,Task registered)
		{
			if (task is null)
				throw new ArgumentNullException(nameof(task));
			if (registered is null)
				throw new ArgumentNullException(nameof(registered));

			Task = task;
			Registered = registered;
		}

		public Task<T> Task { get; }
		public Task Registered { get; }
	}
}
