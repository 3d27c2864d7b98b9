/*
 * Describes how a schedule repeats, either daily or on chosen weekdays, each with an optional skip
 * value. Equivalence requires the same subclass and equal fields, so a daily rule and a weekly
 * rule never match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	public abstract class SessionRecurrence : IHasEquivalence<SessionRecurrence>
	{
		protected abstract bool IsEquivalentToCore(SessionRecurrence other);

		public bool IsEquivalentTo(SessionRecurrence other) => IsEquivalentToCore(other);
	}

	public sealed class DailySessionRecurrence : SessionRecurrence
	{
		public DailySessionRecurrence(int? skip)
		{
			Skip = skip;
		}

		public int? Skip { get; }

		protected override bool IsEquivalentToCore(SessionRecurrence other)
		{
			return other is DailySessionRecurrence daily && daily.Skip == Skip;
		}
	}

	public sealed class WeeklySessionRecurrence : SessionRecurrence
	{
		public WeeklySessionRecurrence(int? skip, IEnumerable<DayOfWeek> days)
		{
			Skip = skip;
			Days = days.EmptyIfNull().ToReadOnlyCollection();
		}

		public int? Skip { get; }
		public ReadOnlyCollection<DayOfWeek> Days { get; }

		protected override bool IsEquivalentToCore(SessionRecurrence other)
		{
			// Null days become an empty list, and SequenceEqual is order-sensitive, so Monday then
			// Wednesday differs from Wednesday then Monday.
			return other is WeeklySessionRecurrence weekly && weekly.Skip == Skip && weekly.Days.SequenceEqual(Days);
		}
	}
}
