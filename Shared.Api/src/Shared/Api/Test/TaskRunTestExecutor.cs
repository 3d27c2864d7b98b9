using System;
using System.Threading.Tasks;

namespace Shared.Api.Test
{
	/// <summary>
	/// Executes tests using <see cref="Task.Run(System.Func{Task})"/>.
	/// </summary>
	public class TaskRunTestExecutor : ITestExecutor
	{
		/// <summary>
		/// Runs the specified task using <see cref="Task.Run(System.Func{Task})"/>.
		/// </summary>
		public Task Run(Func<Task> task)
		{
			// Runs the delegate on the thread pool, so the harness callbacks fire off the test's
			// own thread.
			return Task.Run(task);
		}
	}
}
