/*
 * Holds the settings a reading plan is built from: resource id, boundary kind, range, frequency,
 * start date and timeframe. Validate checks the id only when one is present and treats the range
 * as optional. It requires a frequency and a timeframe and validates both, in that order.
 * IsEquivalentTo compares the nested objects through Equivalence.AreEquivalent, and Clone
 * deep-copies them. ReadingPlanSettingsBoundaryKind supplies string values for BoundaryKind.
 */
using System;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	public sealed class ReadingPlanSettings : IHasEquivalence<ReadingPlanSettings>
	{
		public ReadingPlanSettings()
		{
		}

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		[JsonProperty("boundaryKind", NullValueHandling = NullValueHandling.Ignore)]
		public string BoundaryKind { get; set; }

		[JsonProperty("range", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanRange Range { get; set; }

		[JsonProperty("frequency", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanFrequency Frequency { get; set; }

		[JsonProperty("startDate", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(IsoDateOnlyJsonConverter))]
		public DateTime StartDate { get; set; }

		[JsonProperty("timeframe", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanTimeframe Timeframe { get; set; }

		public ReadingPlanSettings Clone()
		{
			return new ReadingPlanSettings(this);
		}

		public void Validate()
		{
			// A null ResourceId is allowed; only a non-null id that ResourceIdUtility rejects
			// fails.
			if (ResourceId != null && !ResourceIdUtility.IsLegalId(ResourceId))
			{
				throw new SyncItemException("Invalid resource id: '{0}'".FormatInvariant(ResourceId));
			}

			// Range is optional and is validated only when present.
			Range.IfNotNull(x => x.Validate());

			// Frequency is checked before Timeframe, so a settings object missing both reports
			// only the frequency.
			if (Frequency == null)
			{
				throw new SyncItemException("Reading plan needs a frequency.");
			}

			Frequency.Validate();

			if (Timeframe == null)
			{
				throw new SyncItemException("Reading plan needs a time frame.");
			}

			Timeframe.Validate();
		}

		public bool IsEquivalentTo(ReadingPlanSettings other)
		{
			// BoundaryKind is compared as a plain string and is not checked by Validate against
			// ReadingPlanSettingsBoundaryKind.
			return other != null
				   && other.ResourceId == ResourceId
				   && other.BoundaryKind == BoundaryKind
				   && Equivalence.AreEquivalent(other.Range, Range)
				   && Equivalence.AreEquivalent(other.Frequency, Frequency)
				   && other.StartDate == StartDate
				   && Equivalence.AreEquivalent(other.Timeframe, Timeframe);
		}

		private ReadingPlanSettings(ReadingPlanSettings source)
		{
			ResourceId = source.ResourceId;
			BoundaryKind = source.BoundaryKind;
			// Each nested object is cloned when present and stays null otherwise, so the copy
			// shares no nested instances with the source.
			Range = source.Range.IfNotNull(x => x.Clone());
			Frequency = source.Frequency.IfNotNull(x => x.Clone());
			StartDate = source.StartDate;
			Timeframe = source.Timeframe.IfNotNull(x => x.Clone());
		}
	}

	/// <summary>
	/// String constants for ReadingPlanSettings.BoundaryKind.
	/// </summary>
	public static class ReadingPlanSettingsBoundaryKind
	{
		public static readonly string Chapter = "chapter";
		public static readonly string Pericope = "pericope";
	}
}
