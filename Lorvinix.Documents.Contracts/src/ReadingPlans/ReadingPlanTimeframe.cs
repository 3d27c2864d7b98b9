using System;
using Libronix.Utility;
using Newtonsoft.Json;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	/// <summary>
	/// Contains the timeframe for the reading plan, whether it's
	/// sessions, weeks, verses, or a specific date. This is needed
	/// so if the user syncs their result to another device, the
	/// number of reading sessions per week or per day will remain
	/// the same. This is applicable for all reading plans, both
	/// the rarely used "Stuff to Read" plans and the "Study"
	/// plans used by the Bible Study Desktop, guided studies,
	/// and topic guides. Previously Bible Study Desktop did not
	/// track this information for Bible plans, but it does in
	/// the 2014 reboot.
	/// </summary>
	public sealed class ReadingPlanTimeframe : IHasEquivalence<ReadingPlanTimeframe>
	{
		#region Constructor

		/// <summary>
		/// Create a new instance.
		/// </summary>
		public ReadingPlanTimeframe()
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// The timeline mode, such as sessions or weeks.
		/// </summary>
		[JsonProperty("mode", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanTimeframeMode Mode { get; set; }

		/// <summary>
		/// The number of sessions or weeks, if applicable to the mode.
		/// </summary>
		[JsonProperty("number", NullValueHandling = NullValueHandling.Ignore)]
		public int? Number { get; set; }

		/// <summary>
		/// The date, if applicable to the mode.
		/// </summary>
		[JsonConverter(typeof(IsoDateOnlyJsonConverter))]
		[JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Date { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Make a deep clone of this instance.
		/// </summary>
		/// <returns>A deep clone of this instance.</returns>
		public ReadingPlanTimeframe Clone()
		{
			// The copy constructor is private, so Clone is the only way to duplicate an instance
			// from outside.
			return new ReadingPlanTimeframe(this);
		}

		/// <summary>
		/// Validate this instance.
		/// </summary>
		/// <exception cref="SyncItemException">Thrown if the instance is invalid.</exception>
		public void Validate()
		{
			// Only Weeks, Sessions and Verses need Number, and only SpecificDate needs Date; any
			// other mode passes without either value, and values set for a mode that does not use
			// them are not rejected.
			if (Mode == ReadingPlanTimeframeMode.Weeks
				|| Mode == ReadingPlanTimeframeMode.Sessions
				|| Mode == ReadingPlanTimeframeMode.Verses)
			{
				if (Number == null)
				{
					throw new SyncItemException("Number must be specified for weeks, sessions, and verses timeline modes.");
				}
			}
			if (Mode == ReadingPlanTimeframeMode.SpecificDate)
			{
				if (Date == null)
				{
					throw new SyncItemException("Date must be specified for Specific Date timeline mode.");
				}
			}
		}

		/// <summary>
		/// Compares all three fields, so a stray Number or Date left over from an earlier mode
		/// still makes two otherwise equal timeframes differ.
		/// </summary>
		public bool IsEquivalentTo(ReadingPlanTimeframe other)
		{
			return other != null
				&& other.Mode == Mode
				&& other.Number == Number
				&& other.Date == Date;
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Every field is a value type or nullable value type, so copying them field by field
		/// already gives an independent clone.
		/// </summary>
		private ReadingPlanTimeframe(ReadingPlanTimeframe source)
		{
			Mode = source.Mode;
			Number = source.Number;
			Date = source.Date;
		}

		#endregion
	}
}
