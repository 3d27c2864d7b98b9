/*
 * Represents the resource list of kind Open, which holds a required title and an optional resource
 * type. It has the same shape as the All list, but it is written and selected by the kind Open.
 * Its overrides let the base class validate, compare and copy it.
 */
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public sealed class OpenResourceList : ResourceList
	{
		public OpenResourceList()
		{
		}

		public OpenResourceList(ParametersDictionary pd)
		{
			// A missing Title throws InvalidDataException; ResourceType may be absent.
			Title = GetRequiredValue(pd, "Title", "OpenResourceList");
			ResourceType = pd.GetValueOrDefault("ResourceType");
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Open; }
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("resourceType", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceType { get; set; }

		public new OpenResourceList Clone()
		{
			return (OpenResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "Open");
			builder.Add("Title", Title);
			// Added only when not null.
			ResourceType.IfNotNull(x => builder.Add("ResourceType", x));
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			// Only a null title fails; ResourceType is not checked.
			if (Title == null)
				throw new SyncItemException("Open resource list title cannot be null.");
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as OpenResourceList;
			return value != null && value.Title == Title && value.ResourceType == ResourceType;
		}

		protected override ResourceList CloneCore()
		{
			return new OpenResourceList(this);
		}

		private OpenResourceList(OpenResourceList source)
			: base(source)
		{
			Title = source.Title;
			ResourceType = source.ResourceType;
		}
	}
}
