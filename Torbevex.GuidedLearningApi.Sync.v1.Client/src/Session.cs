/*
 * Pairs a screen index with an optional date; two sessions are equivalent when their indexes match
 * and their dates are both missing or equal.
 */
using System;
using Libronix.Utility;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	public sealed class Session : IHasEquivalence<Session>
	{
		public Session(int screenIndex, DateTime? date)
		{
			ScreenIndex = screenIndex;
			Date = date;
		}

		public int ScreenIndex { get; }

		public DateTime? Date { get; }

		public bool IsEquivalentTo(Session other)
		{
			if (other is null)
				return false;

			if (other.ScreenIndex != ScreenIndex)
				return false;

			if (!other.Date.HasValue && !Date.HasValue)
				return true;

			return other.Date == Date;
		}
	}

}
