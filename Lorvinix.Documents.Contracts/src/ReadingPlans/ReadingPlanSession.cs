/*
 * Describes one dated session of a plan: a title and its readings, held as an outer list of inner
 * reading lists. Validate requires the outer list, rejects any null or empty inner list, and
 * validates every reading in it. IsEquivalentTo compares the date, the title and the nested lists.
 * Clone copies both levels of nesting through CloneReadingPlanSessionReadings.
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
	public sealed class ReadingPlanSession : IHasEquivalence<ReadingPlanSession>
	{
		public ReadingPlanSession()
		{
		}

		[JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateOnlyJsonConverter))]
		public DateTime Date { get; set; }

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("readings", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ReadOnlyCollection<ReadingPlanSessionReading>> Readings { get; set; }

		public ReadingPlanSession Clone()
		{
			return new ReadingPlanSession(this);
		}

		public void Validate()
		{
			if (Readings == null)
			{
				throw new SyncItemException("Readings can not be null.");
			}
			// An empty outer list passes, because ForEach has nothing to visit. Only a null outer
			// list, a null or empty inner list, or a bad reading fails.
			Readings.ForEach(x =>
			{
				if (x.IsNullOrEmpty())
				{
					throw new SyncItemException("Reading plan session is missing readings.");
				}
				x.ForEach(y =>
				{
					if (y == null)
					{
						throw new SyncItemException("ReadingPlanSessionReading should not be null");
					}
					y.Validate();
				});
			});
		}

		public bool IsEquivalentTo(ReadingPlanSession other)
		{
			// Inner lists are compared with EnumerableUtility.AreEqual, wrapped into a comparer so
			// the outer AreEqual can apply it to each pair of inner lists.
			return other != null &&
				   other.Date == Date &&
				   other.Title == Title &&
				   other.Readings.AreEqual(Readings,
					   ObjectUtility.CreateEqualityComparer<ReadOnlyCollection<ReadingPlanSessionReading>>(
						   EnumerableUtility.AreEqual));
		}

		private ReadingPlanSession(ReadingPlanSession source)
		{
			Date = source.Date;
			Title = source.Title;
			Readings = source.Readings
				.IfNotNull(readings => readings
					.Select(CloneReadingPlanSessionReadings)
					.ToList()
					.AsReadOnly());
		}

		/// <summary>
		/// A null inner list stays null and null readings stay null inside a cloned list. Every
		/// other reading is replaced by its own Clone.
		/// </summary>
		private static ReadOnlyCollection<ReadingPlanSessionReading> CloneReadingPlanSessionReadings(
			ReadOnlyCollection<ReadingPlanSessionReading> readings)
		{
			return readings
				.IfNotNull(x => x
					.Select(r => r.IfNotNull(z => z.Clone()))
					.ToList()
					.AsReadOnly());
		}
	}
}
