/*
 * Holds a reading plan's schedule: a Guid id and a list of dated sessions, mapped to JSON through
 * Newtonsoft attributes. Validate checks the session list as a whole, then passes each session to
 * its own Validate. IsEquivalentTo compares sessions through their equivalence comparer, and Clone
 * makes a deep copy through the private copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	public sealed class ReadingPlanSchedule : IHasEquivalence<ReadingPlanSchedule>
	{
		public ReadingPlanSchedule()
		{
		}

		[JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid ScheduleId { get; set; }

		[JsonProperty("sessions", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ReadingPlanSession> Sessions { get; set; }

		public bool IsEquivalentTo(ReadingPlanSchedule other)
		{
			return other != null && other.ScheduleId == ScheduleId &&
				   other.Sessions.AreEqual<ReadingPlanSession>(Sessions, Equivalence.GetEqualityComparer<ReadingPlanSession>());
		}

		public ReadingPlanSchedule Clone()
		{
			return new ReadingPlanSchedule(this);
		}

		public void Validate()
		{
			if (Sessions.IsNullOrEmpty())
			{
				throw new SyncItemException("Reading plan schedule missing sessions.");
			}

			// DistinctBy keys on the date, so repeated dates shrink the distinct count: dates Jan
			// 1, Jan 2, Jan 1 give 2 distinct against 3 sessions and throw. Two null sessions
			// share the key null and also fail here.
			if (Sessions.DistinctBy(x => x?.Date).Count() < Sessions.Count)
			{
				throw new SyncItemException("Reading plan sessions must have unique dates.");
			}

			// A null session has no date in the duplicate-date check above; it is reported here.
			Sessions.ForEach(x =>
			{
				if (x == null)
				{
					throw new SyncItemException("ReadingPlanSession should not be null");
				}
				x.Validate();
			});
		}

		private ReadingPlanSchedule(ReadingPlanSchedule source)
		{
			ScheduleId = source.ScheduleId;
			// The list is rebuilt and each session cloned, so the copy shares no session objects
			// with the source. A null entry stays null and a null list stays null.
			Sessions = source.Sessions
				.IfNotNull(readingPlanSessions => readingPlanSessions
					.Select(readingPlanSession => readingPlanSession
						.IfNotNull(planSession => planSession.Clone()))
					.ToList()
					.AsReadOnly());
		}
	}
}
