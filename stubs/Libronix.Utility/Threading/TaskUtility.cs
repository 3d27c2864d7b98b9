// Stands in for Libronix.Utility.Threading.TaskUtility (outside utility library).
using System.Threading.Tasks;

namespace Libronix.Utility.Threading
{
	public static class TaskUtility
	{
		public static Task Completed => Task.CompletedTask;
	}
}
