/*
 * Declares a runner that takes a function producing a task and returns a task of its own.
 */
using System;
using System.Threading.Tasks;

namespace Shared.Api.Test
{
	public interface ITestExecutor
	{
		Task Run(Func<Task> task);
	}
}
