/*
 * Represents the resource list of kind All, which carries a title and an optional resource type.
 * It is built in one of two ways: from a legacy parameters dictionary, when the switch in
 * LoadFromParametersDictionary matches "All", or from JSON. ToParametersDictionary writes the same
 * keys back. Clone and IsEquivalentTo go through the overrides here, which copy and compare both
 * properties.
 */
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public sealed class AllResourceList : ResourceList
	{
		public AllResourceList()
		{
		}

		/// <summary>
		/// Title is required, and a missing key throws InvalidDataException. A missing ResourceType
		/// is tolerated.
		/// </summary>
		public AllResourceList(ParametersDictionary pd)
		{
			Title = GetRequiredValue(pd, "Title", "AllResourceList");
			ResourceType = pd.GetValueOrDefault("ResourceType");
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.All; }
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("resourceType", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceType { get; set; }

		public new AllResourceList Clone()
		{
			return (AllResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			// The empty key holds "All", which LoadFromParametersDictionary matches to choose this
			// type.
			builder.Add("", "All");
			builder.Add("Title", Title);
			// Written only when set, so a null resource type adds no key to the dictionary.
			ResourceType.IfNotNull(x => builder.Add("ResourceType", x));
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			// Only null is rejected; an empty title passes.
			if (Title == null)
				throw new SyncItemException("All resource list title cannot be null.");
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as AllResourceList;
			return value != null && value.Title == Title && value.ResourceType == ResourceType;
		}

		protected override ResourceList CloneCore()
		{
			return new AllResourceList(this);
		}

		private AllResourceList(AllResourceList source)
			: base(source)
		{
			Title = source.Title;
			ResourceType = source.ResourceType;
		}
	}
}
