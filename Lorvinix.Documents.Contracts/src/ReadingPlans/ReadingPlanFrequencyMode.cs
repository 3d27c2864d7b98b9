namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// How often a reading plan has sessions: every day, or on the days of the week given by
	/// <see cref="ReadingPlanFrequency.Days"/>.
	/// </summary>
	public enum ReadingPlanFrequencyMode
	{
		Daily,
		SpecificDays,
	}
}
