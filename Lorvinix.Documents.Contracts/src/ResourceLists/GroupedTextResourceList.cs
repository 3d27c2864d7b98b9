/*
 * Represents a titled resource list of specific resource ids. Loading splits the comma-joined
 * ResourceIds value into a read-only collection, and writing joins it back, so the value "a,b,c"
 * yields three ids. Validate checks the title, the collection and each id with
 * ResourceIdUtility.IsLegalId. Equivalence compares the title and the id collections.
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
	public sealed class GroupedTextResourceList : ResourceList
	{
		public GroupedTextResourceList()
		{
		}

		public GroupedTextResourceList(ParametersDictionary pd)
		{
			Title = GetRequiredValue(pd, "Title", "GroupedTextResourceList");
			// Both keys are required. Joining and splitting on commas restores the same ids only
			// if no id contains a comma.
			ResourceIds = new ReadOnlyCollection<string>(GetRequiredValue(pd, "ResourceIds", "GroupedTextResourceList").Split(','));
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.GroupedText; }
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("resourceIds", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> ResourceIds { get; set; }

		public new GroupedTextResourceList Clone()
		{
			return (GroupedTextResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "GroupedText");
			builder.Add("Title", Title);
			builder.Add("ResourceIds", string.Join(",", ResourceIds));
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			if (Title == null)
				throw new SyncItemException("Grouped text resource list title cannot be null.");
			if (ResourceIds == null)
				throw new SyncItemException("Grouped text resource list resource IDs cannot be null.");
			// Every id must pass IsLegalId; the first illegal one stops validation, with its value
			// quoted in the message.
			foreach (var resourceId in ResourceIds)
			{
				if (!ResourceIdUtility.IsLegalId(resourceId))
					throw new SyncItemException("Grouped text resource list resource ID \"" + resourceId + "\" is invalid.");
			}
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as GroupedTextResourceList;
			return value != null && value.Title == Title && value.ResourceIds.AreEqual(ResourceIds);
		}

		protected override ResourceList CloneCore()
		{
			return new GroupedTextResourceList(this);
		}

		private GroupedTextResourceList(GroupedTextResourceList source)
			: base(source)
		{
			Title = source.Title;
			// The copy refers to the same read-only collection as the source rather than to a new
			// one.
			ResourceIds = source.ResourceIds;
		}
	}
}
