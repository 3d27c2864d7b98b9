/*
 * Represents the resource list of kind Collection, identified by a collection name with an
 * optional resource type. It loads from and writes to a legacy parameters dictionary under the
 * kind Collection. The base class's Clone and IsEquivalentTo call the overrides here to copy and
 * compare it.
 */
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public sealed class CollectionResourceList : ResourceList
	{
		public CollectionResourceList()
		{
		}

		public CollectionResourceList(ParametersDictionary pd)
		{
			// CollectionName is required and throws InvalidDataException if absent; ResourceType
			// may be missing.
			CollectionName = GetRequiredValue(pd, "CollectionName", "CollectionResourceList");
			ResourceType = pd.GetValueOrDefault("ResourceType");
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Collection; }
		}

		[JsonProperty("collectionName", NullValueHandling = NullValueHandling.Ignore)]
		public string CollectionName { get; set; }

		[JsonProperty("resourceType", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceType { get; set; }

		public new CollectionResourceList Clone()
		{
			return (CollectionResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "Collection");
			builder.Add("CollectionName", CollectionName);
			// Skipped when null, so only a set type appears in the dictionary.
			ResourceType.IfNotNull(x => builder.Add("ResourceType", x));
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			// Both a null and an empty name fail with SyncItemException; ResourceType is not
			// checked.
			if (CollectionName.IsNullOrEmpty())
				throw new SyncItemException("Collection resource list collection name cannot be null or empty.");
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as CollectionResourceList;
			// Two lists with the same name are not equivalent if one has a null ResourceType and
			// the other has a type.
			return value != null && value.CollectionName == CollectionName && value.ResourceType == ResourceType;
		}

		protected override ResourceList CloneCore()
		{
			return new CollectionResourceList(this);
		}

		private CollectionResourceList(CollectionResourceList source)
			: base(source)
		{
			CollectionName = source.CollectionName;
			ResourceType = source.ResourceType;
		}
	}
}
