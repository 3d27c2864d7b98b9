/*
 * Represents a resource list that is only a set of resource ids, with no title. It follows the
 * grouped-text list without the title: the ids come from the comma-joined ResourceIds entry of a
 * parameters dictionary and are written back the same way. Validate, IsEquivalentToCore and Clone
 * deal only with that collection.
 */
using System.Collections.ObjectModel;
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	/// <summary>
	/// A resource list of given resources. In a parameters dictionary "ResourceIds" holds the ids
	/// joined by commas.
	/// </summary>
	public sealed class MultipleResourceList : ResourceList
	{
		public MultipleResourceList()
		{
		}

		public MultipleResourceList(ParametersDictionary pd)
		{
			// A missing key throws InvalidDataException. The value is split on commas, so "x,y"
			// yields two ids.
			ResourceIds = new ReadOnlyCollection<string>(GetRequiredValue(pd, "ResourceIds", "MultipleResourceList").Split(','));
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Multiple; }
		}

		[JsonProperty("resourceIds", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> ResourceIds { get; set; }

		public new MultipleResourceList Clone()
		{
			return (MultipleResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "Multiple");
			builder.Add("ResourceIds", string.Join(",", ResourceIds));
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			if (ResourceIds == null)
				throw new SyncItemException("Multiple resource list resource IDs cannot be null.");
			// Null is rejected first so the loop can enumerate; after that, every id must pass
			// IsLegalId.
			foreach (var resourceId in ResourceIds)
			{
				if (!ResourceIdUtility.IsLegalId(resourceId))
					throw new SyncItemException("Multiple resource list resource ID \"" + resourceId + "\" is invalid.");
			}
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as MultipleResourceList;
			return value != null && value.ResourceIds.AreEqual(ResourceIds);
		}

		protected override ResourceList CloneCore()
		{
			return new MultipleResourceList(this);
		}

		private MultipleResourceList(MultipleResourceList source)
			: base(source)
		{
			// The clone shares the source's collection instance.
			ResourceIds = source.ResourceIds;
		}
	}
}
