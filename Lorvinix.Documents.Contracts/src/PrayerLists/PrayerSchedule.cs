using System;
using System.ComponentModel;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
	/// <summary>
	/// Value-compared schedule attached to a prayer status. It is cloned field by field and checked
	/// by Validate before sync.
	/// </summary>
	public sealed class PrayerSchedule : IHasEquivalence<PrayerSchedule>
	{
		/// <summary>
		/// Parameterless constructor for JSON deserialization. The private constructor below is
		/// used for cloning.
		/// </summary>
		public PrayerSchedule() {}

		/// <summary>
		/// Is this schedule active?
		/// </summary>
		[JsonProperty("isEnabled", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(false)]
		public bool IsEnabled { get; set; }

		/// <summary>
		/// What date schedule should start?
		/// </summary>
		[JsonProperty("startDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateOnlyJsonConverter))]
		public DateTime? StartDate { get; set; }

		/// <summary>
		/// Should the item use the startDate in the schedule?
		/// </summary>
		[JsonProperty("useStartDate", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(false)]
		public bool UseStartDate { get; set; }

		/// <summary>
		/// What date schedule should end?
		/// </summary>
		[JsonProperty("endDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateOnlyJsonConverter))]
		public DateTime? EndDate { get; set; }

		/// <summary>
		/// Should the item use the endDate in the schedule?
		/// </summary>
		[JsonProperty("useEndDate", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(false)]
		public bool UseEndDate { get; set; }

		/// <summary>
		/// What recurrance type for schedule?
		/// </summary>
		[JsonProperty("recurrence", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(PrayerScheduleRecurrence.Daily)]
		public PrayerScheduleRecurrence Recurrence { get; set; }

		/// <summary>
		/// What should the interval be based on recurrence type?
		/// </summary>
		[JsonProperty("interval", NullValueHandling = NullValueHandling.Ignore)]
		public int? Interval { get; set; }

		/// <summary>
		/// What days of the week would the metadata check?
		/// </summary>
		[JsonProperty("weeklyDays", NullValueHandling = NullValueHandling.Ignore)]
		public string WeeklyDays { get; set; }

		/// <summary>
		/// What specific day of the month does this reccur on?
		/// </summary>
		[JsonProperty("monthlyDay", NullValueHandling = NullValueHandling.Ignore)]
		public int? MonthlyDay { get; set; }

		/// <summary>
		/// If monthly recurrence type is set to MonthlyByWeek, what week number is this item reccuring on?
		/// </summary>
		[JsonProperty("monthlyByWeekNumber", NullValueHandling = NullValueHandling.Ignore)]
		public int? MonthlyByWeekNumber { get; set; }

		/// <summary>
		/// If monthly recurrence type is set to MonthlyByWeek, what day of the week is this item recurring on?
		/// </summary>
		[JsonProperty("monthlyByWeekDay", NullValueHandling = NullValueHandling.Ignore)]
		public DayOfWeek? MonthlyByWeekDay { get; set; }

		/// <summary>
		/// If yearly recurrence type is set, what date is this item recurring on?
		/// </summary>
		[JsonProperty("yearlyDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateOnlyJsonConverter))]
		public DateTime? YearlyDate { get; set; }

		/// <summary>
		/// Every field is a value type or a string, so the copy shares no mutable state with the
		/// source.
		/// </summary>
		public PrayerSchedule Clone()
		{
			return new PrayerSchedule(this);
		}

		/// <summary>
		/// This compares every serialized field. Nullable dates compare as equal when both are
		/// null. Add any new property here, in Validate and in the copy constructor.
		/// </summary>
		public bool IsEquivalentTo(PrayerSchedule other)
		{
			return other != null
				&& other.IsEnabled == this.IsEnabled
				&& other.StartDate == this.StartDate
				&& other.UseStartDate == this.UseStartDate
				&& other.EndDate == this.EndDate
				&& other.UseEndDate == this.UseEndDate
				&& other.Recurrence == this.Recurrence
				&& other.Interval == this.Interval
				&& other.WeeklyDays == this.WeeklyDays
				&& other.MonthlyDay == this.MonthlyDay
				&& other.MonthlyByWeekNumber == this.MonthlyByWeekNumber
				&& other.MonthlyByWeekDay == this.MonthlyByWeekDay
				&& other.YearlyDate == this.YearlyDate;
		}

		/// <summary>
		/// Throws SyncItemException on the first broken rule. Fields that do not belong to the
		/// chosen recurrence are not checked.
		/// </summary>
		public void Validate()
		{
			// A null Interval passes, because a lifted comparison with null is false. Zero and
			// negative values are rejected.
			if (this.Interval < 1)
				throw new SyncItemException("Prayer schedule is improperly formatted: Interval has non-positive value");

			// A StartDate without UseStartDate is allowed. Only the flag makes the date required.
			if (UseStartDate && !StartDate.HasValue)
				throw new SyncItemException("Prayer schedule is improperly formatted: StartDate cannot be null if it is being used");

			if (UseEndDate && !EndDate.HasValue)
				throw new SyncItemException("Prayer schedule is improperly formatted: EndDate cannot be null if it is being used");


			// Daily and any other recurrence value fall through with no extra checks.
			switch (Recurrence)
			{
				case PrayerScheduleRecurrence.Weekly:
				{
					// Only emptiness is checked. The format of the day list is not validated here.
					if (WeeklyDays.IsNullOrEmpty())
						throw new SyncItemException("Prayer schedule is improperly formatted: Weekly days not set");
					break;
				}

				case PrayerScheduleRecurrence.Monthly:
				{
					// Values 1 to 31 are accepted whatever the month. For example, 31 passes even
					// though some months are shorter.
					if (!this.MonthlyDay.HasValue || this.MonthlyDay < 1 || this.MonthlyDay > 31)
						throw new SyncItemException("Prayer schedule is improperly formatted: Monthly day has invalid value");
					break;
				}

				case PrayerScheduleRecurrence.MonthlyByWeek:
				{
					// The week number must be 1 to 5, and the weekday must be set as well.
					if (!this.MonthlyByWeekNumber.HasValue || this.MonthlyByWeekNumber < 1 || MonthlyByWeekNumber > 5 || !this.MonthlyByWeekDay.HasValue)
						throw new SyncItemException("Prayer schedule is improperly formatted: MonthlyByWeekNumber or MonthlyByWeekDay has invalid value");
					break;
				}

				case PrayerScheduleRecurrence.Yearly:
				{
					if (!this.YearlyDate.HasValue)
						throw new SyncItemException("Prayer schedule is improperly formatted: YearlyDate cannot be null on yearly recurrence");
					break;
				}
			}
		}

		/// <summary>
		/// Copies every property. Keep this in step with the property list and IsEquivalentTo.
		/// </summary>
		private PrayerSchedule(PrayerSchedule source)
		{
			this.IsEnabled = source.IsEnabled;
			this.StartDate = source.StartDate;
			this.UseStartDate = source.UseStartDate;
			this.EndDate = source.EndDate;
			this.UseEndDate = source.UseEndDate;
			this.Recurrence = source.Recurrence;
			this.Interval = source.Interval;
			this.WeeklyDays = source.WeeklyDays;
			this.MonthlyDay = source.MonthlyDay;
			this.MonthlyByWeekNumber = source.MonthlyByWeekNumber;
			this.MonthlyByWeekDay = source.MonthlyByWeekDay;
			this.YearlyDate = source.YearlyDate;
		}
	}
}
