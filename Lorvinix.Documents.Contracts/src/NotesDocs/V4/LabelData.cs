/*
 * A named label with an optional list of attributes, with deep cloning, equivalence comparison and
 * a uniqueness check on attribute names.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Lorvinix.Documents.Contracts.Labels.V1;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class LabelData : IHasEquivalence<LabelData>
#region Members

	{
#region Construction

		public LabelData()
		{
		}

#endregion

#region Public Properties

		[JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
		public string Name { get; set; }

		[JsonProperty("attributes", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<LabelAttributeData> Attributes { get; set; }

#endregion

#region Other Public Methods

		public LabelData Clone()
		{
			return new LabelData
			{
				Name = Name,
				Attributes = Attributes == null ? null : Attributes.Select(x => x.Clone()).ToReadOnlyCollection()
			};
		}

		public Boolean IsEquivalentTo(LabelData other)
		{
			return other != null && other.Name == Name && Equivalence.AreSequencesEquivalent(other.Attributes, Attributes);
		}

		/// <summary>
		/// A null attribute list counts as empty and passes; otherwise names are grouped and any
		/// group of two or more throws, so attributes named a, b, a fail on a. The label's own Name
		/// is not checked.
		/// </summary>
		public void Validate()
		{
			if (Attributes.EmptyIfNull().GroupBy(label => label.Name).Any(name => name.Count() > 1))
				throw new SyncItemException("Label attributes must have unique names.");
		}

#endregion

#endregion
	}
}
