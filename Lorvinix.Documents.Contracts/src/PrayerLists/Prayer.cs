using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.PrayerLists
{
	/// <summary>
	/// Contains information about this prayer.
	/// </summary>
	public sealed class Prayer : IHasEquivalence<Prayer>
	{
		#region Constructors

		/// <summary>
		/// Create a new instance.
		/// </summary>
		public Prayer()
		{
		}


		#endregion

		#region Properties

		/// <summary>
		/// The ID of the user on TopicGuides that this prayer belongs to.
		/// </summary>
		[JsonProperty("userId", NullValueHandling = NullValueHandling.Ignore)]
		public string UserId { get; set; }

		/// <summary>
		/// When was this prayer last modified?
		/// </summary>
		[JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
		[JsonProperty("mod", NullValueHandling = NullValueHandling.Ignore, Order = -999)]
		public DateTimeOffset ModifiedDate { get; set; }

		/// <summary>
		/// The title of this prayer. Must not be empty (string.Empty). May be null.
		/// </summary>
		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		/// <summary>
		/// The notes for this prayer.  May be null.
		/// </summary>
		[JsonProperty("notes", NullValueHandling = NullValueHandling.Ignore)]
		public string Notes { get; set; }

		/// <summary>
		/// The answer to this prayer.  May be null.
		/// </summary>
		[JsonProperty("answer", NullValueHandling = NullValueHandling.Ignore)]
		public string Answer { get; set; }

		/// <summary>
		/// All the tags that apply to this prayer (e.g. "Children")
		/// </summary>
		[JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> Tags { get; set; }

		/// <summary>
		/// The schedule for the prayer.  Must not be null.
		/// </summary>
		[JsonProperty("schedule", NullValueHandling = NullValueHandling.Ignore)]
		public PrayerSchedule Schedule { get; set; }

		#endregion

		#region Methods

		/// <returns>
		/// True if this instance is exactly equivalent to the other instance. False otherwise.
		/// </returns>
		public bool IsEquivalentTo(Prayer other)
		{
			// The plain overload includes ModifiedDate, so two prayers with identical content but
			// different timestamps are not equivalent.
			return IsEquivalentTo(other, PrayerEquivalenceOptions.None);
		}

		/// <summary>
		/// Compares to another <see cref="Prayer"/> instance for equivalence using the specified options.
		/// </summary>
		/// <param name="other">The other instance.</param>
		/// <param name="options">Comparison options to use.</param>
		public bool IsEquivalentTo(Prayer other, PrayerEquivalenceOptions options)
		{
			return other != null
				// sometimes one may want to just compare the derived state of this value type and ignore the ModifiedDate (eg, for communication with PrayerList)
				&& ((options & PrayerEquivalenceOptions.IgnoreModifiedDate) != 0 || other.ModifiedDate == ModifiedDate)
				&& other.UserId == UserId
				&& other.Title == Title
				&& other.Notes == Notes
				&& other.Answer == Answer
				&& other.Tags.AreEqual(Tags)
				&& Equivalence.AreEquivalent(other.Schedule, Schedule);
		}

		/// <summary>
		/// Merges two item-level changes to this instance.
		/// </summary>
		/// <param name="mergeTriple">The older change, the newer change, and the original value before the changes.</param>
		/// <returns>The merged result.</returns>
		public static Prayer MergeChanges(MergeTriple<Prayer> mergeTriple)
		{
			// Unlike the other merges, this starts from Original, so UserId and any field not
			// merged below keep the pre-change value even if both devices changed it.
			var mergedItem = mergeTriple.Original.Clone();

			// ModifiedDate is merged on its own, independent of the fields below, so the merged
			// timestamp may come from a different side than a given field's value.
			mergedItem.ModifiedDate = mergeTriple.MergeProperty(x => x.ModifiedDate);
			mergedItem.Title = mergeTriple.MergeProperty(x => x.Title);
			mergedItem.Notes = mergeTriple.MergeProperty(x => x.Notes);
			mergedItem.Answer = mergeTriple.MergeProperty(x => x.Answer);
			// Tags are merged as a set and then sorted, so the merged list is always in order and
			// non-null even when every side had null tags.
			mergedItem.Tags = mergeTriple.MergeSet(x => x.Tags).Order().ToList().AsReadOnly();
			mergedItem.Schedule = mergeTriple.MergeProperty(x => x.Schedule);

			return mergedItem;
		}

		/// <summary>
		/// Create a deep clone of this instance.
		/// </summary>
		/// <returns>A new deep clone of this instance.</returns>
		public Prayer Clone()
		{
			return new Prayer(this);
		}

		/// <summary>
		/// Validate this instance.
		/// </summary>
		/// <exception cref="SyncItemException">Thrown if the instance is invalid.</exception>
		public void Validate()
		{
			if (UserId == null)
			{
				throw new SyncItemException("UserId must not be null");
			}

			int userIdAsInt;
			// UserId is kept as a string but has to parse as an Int32, so an empty, non-numeric or
			// out-of-range id is rejected.
			if (int.TryParse(UserId, out userIdAsInt) == false)
			{
				throw new SyncItemException("UserId must be a valid integer.");
			}

			if (Schedule == null)
			{
				throw new SyncItemException("Schedule must not be null");
			}

			// Schedule is validated only after the null check above, and its own errors propagate
			// as this prayer's validation failure.
			Schedule.Validate();
		}

		#endregion

		#region Helper Methods

		private Prayer(Prayer source)
		{
			ModifiedDate = source.ModifiedDate;
			UserId = source.UserId;
			Title = source.Title;
			Notes = source.Notes;
			Answer = source.Answer;
			// Tags and Schedule are copied into new objects so the clone does not share them with
			// the source; a null value stays null.
			Tags = source.Tags.IfNotNull(x => x.ToList().AsReadOnly());
			Schedule = source.Schedule.IfNotNull(x => x.Clone());
		}

		#endregion

		/// <summary>
		/// Other settings for comparing two <see cref="Prayer"/> instances for equivalence.
		/// </summary>
		[Flags]
		public enum PrayerEquivalenceOptions
		{
			/// <summary>
			/// No options specified.
			/// </summary>
			None = 0,

			/// <summary>
			/// Causes the comparison to ignore the owners timestamp on the prayer when determining equivalence of the prayers.
			/// </summary>
			/// <remarks>
			/// This is useful for cross language comparison since the owner timestamp does not affect the derived state of the value type.
			/// For instance .NET and ObjectiveC.  You can also use this field to ensure a client has prayer in the right state before sending
			/// up to PrayerList.
			/// </remarks>
			IgnoreModifiedDate = 1
		}
	}
}
