/*
 * A resource list that names one resource by ID. It can be built from JSON or from a
 * ParametersDictionary, and ToParametersDictionary writes the same keys back: an empty-key entry
 * "Single" plus "ResourceId". Clone uses a private copy constructor chained to the base.
 */
using Libronix.Utility;
using System.IO;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public class SingleResourceList : ResourceList
	{
		public SingleResourceList()
		{
		}

		public SingleResourceList(ParametersDictionary pd)
		{
			string resourceId;
			// A missing ResourceId throws InvalidDataException. This constructor does not check
			// the empty-key kind entry.
			if (!pd.TryGetValue("ResourceId", out resourceId))
				throw new InvalidDataException("ResourceId not found while loading SingleResourceList from ParametersDictionary");
			this.ResourceId = resourceId;
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Single; }
		}

		[JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceId { get; set; }

		public SingleResourceList Clone()
		{
			return (SingleResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "Single");
			builder.Add("ResourceId", this.ResourceId);
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			if (!ResourceIdUtility.IsLegalId(ResourceId))
				throw new SyncItemException("Single Resource List resource ID \"" + ResourceId + "\" is invalid.");
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as SingleResourceList;
			// An instance of any other ResourceList subclass compares as not equivalent.
			return value != null && this.ResourceId == value.ResourceId;
		}

		protected override ResourceList CloneCore()
		{
			return new SingleResourceList(this);
		}

		private SingleResourceList(SingleResourceList source)
			: base(source)
		{
			this.ResourceId = source.ResourceId;
		}
	}
}
