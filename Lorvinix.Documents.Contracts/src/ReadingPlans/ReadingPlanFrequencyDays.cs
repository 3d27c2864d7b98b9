using System;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// The days of the week on which a reading plan has sessions.
	/// </summary>
	[Flags]
	public enum ReadingPlanFrequencyDays
	{
		None = 0,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
	}
}
