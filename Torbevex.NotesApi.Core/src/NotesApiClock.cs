using System;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The current time for the Notes API; replaceable so callers can fix the time.
	/// </summary>
	public class NotesApiClock
	{
		public static NotesApiClock Default { get; } = new NotesApiClock();

		public virtual DateTime GetUtcNow() => DateTime.UtcNow;

		/// <summary>
		/// The current time as seen at the given offset from UTC.
		/// </summary>
		public DateTimeOffset GetDateTimeOffset(TimeSpan offset) => new DateTimeOffset(DateTime.SpecifyKind(GetUtcNow(), DateTimeKind.Utc)).ToOffset(offset);
	}
}
