/*
 * Represents the resource list of kind MyContent, which carries only a title. The title is
 * required when loading from a parameters dictionary and is written back after the kind under the
 * empty key. It is the only value that is compared, copied and validated.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public sealed class MyContentResourceList : ResourceList
	{
		public MyContentResourceList()
		{
		}

		public MyContentResourceList(ParametersDictionary pd)
		{
			Title = GetRequiredValue(pd, "Title", "MyContentResourceList");
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.MyContent; }
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		public new MyContentResourceList Clone()
		{
			return (MyContentResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "MyContent");
			builder.Add("Title", Title);
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			// Null fails with SyncItemException; an empty title is accepted.
			if (Title == null)
				throw new SyncItemException("My content resource list title cannot be null.");
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as MyContentResourceList;
			// The base class has already matched Kind, so two such lists are equivalent exactly
			// when their titles are equal.
			return value != null && value.Title == Title;
		}

		protected override ResourceList CloneCore()
		{
			return new MyContentResourceList(this);
		}

		private MyContentResourceList(MyContentResourceList source)
			: base(source)
		{
			Title = source.Title;
		}
	}
}
