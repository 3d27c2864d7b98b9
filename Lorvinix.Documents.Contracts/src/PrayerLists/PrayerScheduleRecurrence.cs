namespace Lorvinix.Documents.Contracts.PrayerLists
{
	/// <summary>
	/// How a prayer schedule repeats (the "limiter" of the legacy XML: day, week, month by day number,
	/// month by ordinal weekday, year).
	/// </summary>
	public enum PrayerScheduleRecurrence
	{
		Daily,
		Weekly,
		Monthly,
		MonthlyByWeek,
		Yearly,
	}
}
