/*
 * Two JSON-serialized value types describe a reading plan: how often readings happen (a mode plus
 * optional days) and a titled range of references with two extra flags. Each type offers Clone,
 * Validate and IsEquivalentTo. Clone goes through a private copy constructor that assigns each
 * property, so reference-typed values such as the References collection end up shared between the
 * original and the copy. Equivalence compares every serialized property.
 */
using Libronix.Utility;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ReadingPlans
{
	public sealed class ReadingPlanFrequency : IHasEquivalence<ReadingPlanFrequency>
	{
		public ReadingPlanFrequency()
		{
		}

		[JsonProperty("mode", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanFrequencyMode Mode { get; set; }

		[JsonProperty("days", NullValueHandling = NullValueHandling.Ignore)]
		public ReadingPlanFrequencyDays? Days { get; set; }

		public ReadingPlanFrequency Clone()
		{
			return new ReadingPlanFrequency(this);
		}

		/// <summary>
		/// The body is empty, so any combination of Mode and Days passes.
		/// </summary>
		public void Validate()
		{
		}

		public bool IsEquivalentTo(ReadingPlanFrequency other)
		{
			// Days is nullable, so two nulls compare equal, while a null and a value do not.
			return other != null && other.Mode == Mode && other.Days == Days;
		}

		private ReadingPlanFrequency(ReadingPlanFrequency source)
		{
			this.Mode = source.Mode;
			this.Days = source.Days;
		}
	}

	public sealed class ReadingPlanRange : IHasEquivalence<ReadingPlanRange>
	{
		public ReadingPlanRange()
		{
		}

		[JsonProperty("references", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ReadOnlyCollection<string>> References { get; set; }

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("isUserDefined", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(false)]
		public bool IsUserDefined { get; set; }

		[JsonProperty("prebuiltCustomName", NullValueHandling = NullValueHandling.Ignore)]
		public string PrebuiltCustomName { get; set; }

		public ReadingPlanRange Clone()
		{
			return new ReadingPlanRange(this);
		}

		public void Validate()
		{
			// A null outer collection and any inner list that IsNullOrEmpty reports both fail,
			// with the same message.
			if (References == null)
				throw new SyncItemException("Reading plan range is missing references.");
			References.ForEach((x) =>
			{
				if (x.IsNullOrEmpty())
					throw new SyncItemException("Reading plan range is missing references.");
			});
		}

		public bool IsEquivalentTo(ReadingPlanRange other)
		{
			// References are compared list by list, and each inner list by
			// EnumerableUtility.AreEqual, so order matters at both levels.
			return other != null &&
				other.References.AreEqual(this.References, ObjectUtility.CreateEqualityComparer<ReadOnlyCollection<string>>(EnumerableUtility.AreEqual<string>)) &&
				other.Title == Title &&
				other.IsUserDefined == IsUserDefined &&
				other.PrebuiltCustomName == PrebuiltCustomName;
		}

		private ReadingPlanRange(ReadingPlanRange source)
		{
			// This is a shallow copy, so both objects point at the same References collection.
			this.References = source.References;
			this.Title = source.Title;
			this.IsUserDefined = source.IsUserDefined;
			this.PrebuiltCustomName = source.PrebuiltCustomName;
		}
	}
}
