namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// How the length of a reading plan is given: a number of weeks, sessions or verses, or an end date.
	/// </summary>
	public enum ReadingPlanTimeframeMode
	{
		Weeks,
		Sessions,
		Verses,
		SpecificDate,
	}
}
