/*
 * Represents a resource list that nests other resource lists as its providers. Loading turns each
 * non-kind entry of the dictionary back into a full ResourceList through
 * LoadFromParametersDictionary, so nesting recurses. Writing does the reverse, serializing each
 * provider's own dictionary to a string. Validate, equivalence and Clone each walk the providers
 * and delegate to the providers' own overrides.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	/// <summary>
	/// A resource list made of other resource lists. In a parameters dictionary every non-empty key
	/// holds the parameters string of one provider, in order.
	/// </summary>
	public sealed class CompositeResourceList : ResourceList
	{
		public CompositeResourceList()
		{
		}

		/// <summary>
		/// The empty key holds the kind and is skipped. Every other value is parsed as a nested
		/// dictionary, and an unknown or incomplete one throws InvalidDataException from the nested
		/// load.
		/// </summary>
		public CompositeResourceList(ParametersDictionary pd)
		{
			Providers = pd.Where(x => x.Key != string.Empty)
				.Select(x => LoadFromParametersDictionary(new ParametersDictionary(x.Value)))
				.ToList().AsReadOnly();
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Composite; }
		}

		[JsonProperty("providers", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ResourceList> Providers { get; set; }

		public new CompositeResourceList Clone()
		{
			return (CompositeResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "Composite");
			// Keys are the indexes formatted with the invariant culture. For two providers, the
			// dictionary holds the kind plus keys "0" and "1", each containing a provider's full
			// dictionary as text.
			for (int index = 0; index < Providers.Count; index++)
				builder.Add(index.ToString(CultureInfo.InvariantCulture), Providers[index].ToParametersDictionary().ToString());
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			if (Providers == null)
				throw new SyncItemException("Composite resource list providers cannot be null.");
			// Each provider is checked for null and then validated recursively, so one invalid
			// nested list fails the whole composite.
			foreach (var provider in Providers)
			{
				if (provider == null)
					throw new SyncItemException("Composite resource list cannot have a null provider.");
				provider.Validate();
			}
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as CompositeResourceList;
			// Providers are compared with an equivalence comparer, so nested lists match when they
			// are equivalent rather than only when they are the same instances.
			return value != null && value.Providers.AreEqual(Providers, Equivalence.GetEqualityComparer<ResourceList>());
		}

		protected override ResourceList CloneCore()
		{
			return new CompositeResourceList(this);
		}

		private CompositeResourceList(CompositeResourceList source)
			: base(source)
		{
			// Each provider is cloned, which gives a deep copy; a null Providers stays null.
			Providers = source.Providers.IfNotNull(x => x.Select(p => p.Clone()).ToList().AsReadOnly());
		}
	}
}
