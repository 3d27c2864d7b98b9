using System;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PassageLists
{
	/// <summary>
	/// Contains data about when a passage was last opened while memorizing,
	/// and what box data it is currently in.
	/// </summary>
	public sealed class PassageMemorizationStatus
	{
		#region Construction

		public PassageMemorizationStatus()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Omitted from JSON when null, but Validate rejects a null value, so a serialized valid
		/// status always carries it.
		/// </summary>
		[JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
		public DateTimeOffset? LastVisitedDate { get; set; }

		[JsonProperty("index", NullValueHandling = NullValueHandling.Ignore)]
		public Int64? BoxIndex { get; set; }

		#endregion

		#region Other Public Methods

		/// <summary>
		/// Answers whether the given date and index are equivalent to this one.
		/// </summary>
		public Boolean IsEquivalentTo(PassageMemorizationStatus other)
		{
			// Nullable comparison: two nulls compare equal, and a null against a value does not.
			return other != null
					&& LastVisitedDate == other.LastVisitedDate
					&& BoxIndex == other.BoxIndex;
		}

		/// <summary>
		/// Returns a clone of this object.
		/// </summary>
		public PassageMemorizationStatus Clone()
		{
			return new PassageMemorizationStatus(this);
		}

		/// <summary>
		/// Throws an exception if the contents of this object are not valid.
		/// </summary>
		public void Validate()
		{
			if (!LastVisitedDate.HasValue)
				throw new SyncItemException("Date must not be null");
			if (!BoxIndex.HasValue)
				throw new SyncItemException("BoxIndex must not be null");
		}

		#endregion

		#region PassageSessionDetails members

		/// <summary>
		/// Copies only value types, so the clone shares nothing with the source.
		/// </summary>
		private PassageMemorizationStatus(PassageMemorizationStatus source)
		{
			LastVisitedDate = source.LastVisitedDate;
			BoxIndex = source.BoxIndex;
		}

		#endregion
	}
}
