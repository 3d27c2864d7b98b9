// Stand-in for the guided-learning engine's handle on background work
// (Libronix.DigitalLibrary.GuidedLearning): UpdateTemplates returns one, and WaitForWork blocks
// until the work has finished.
using System.Threading.Tasks;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	public sealed class GuidedLearningWork
	{
		internal GuidedLearningWork(Task task)
		{
			m_task = task;
		}

		public void WaitForWork() => m_task.GetAwaiter().GetResult();

		readonly Task m_task;
	}
}
