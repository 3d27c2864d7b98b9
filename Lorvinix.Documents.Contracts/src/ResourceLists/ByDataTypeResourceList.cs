/*
 * Represents the resource list of kind ByDataType, which has a title and a data type. Both are
 * required when loading from a parameters dictionary. ToParametersDictionary writes the kind under
 * the empty key, followed by both values. Validate applies a stricter rule to the data type than
 * to the title, and the private copy constructor backs Clone.
 */
using Libronix.Utility;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public sealed class ByDataTypeResourceList : ResourceList
	{
		public ByDataTypeResourceList()
		{
		}

		/// <summary>
		/// Each missing key throws InvalidDataException, and the message names the key and this
		/// type.
		/// </summary>
		public ByDataTypeResourceList(ParametersDictionary pd)
		{
			Title = GetRequiredValue(pd, "Title", "ByDataTypeResourceList");
			DataType = GetRequiredValue(pd, "DataType", "ByDataTypeResourceList");
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.ByDataType; }
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("dataType", NullValueHandling = NullValueHandling.Ignore)]
		public string DataType { get; set; }

		public new ByDataTypeResourceList Clone()
		{
			return (ByDataTypeResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "ByDataType");
			builder.Add("Title", Title);
			builder.Add("DataType", DataType);
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			if (Title == null)
				throw new SyncItemException("By data type resource list title cannot be null.");
			// The title may be empty, but the data type must be non-empty.
			if (DataType.IsNullOrEmpty())
				throw new SyncItemException("By data type resource list data type cannot be null or empty.");
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as ByDataTypeResourceList;
			// The base IsEquivalentTo has already matched Kind, so this compares only the two
			// strings, ordinally.
			return value != null && value.Title == Title && value.DataType == DataType;
		}

		protected override ResourceList CloneCore()
		{
			return new ByDataTypeResourceList(this);
		}

		private ByDataTypeResourceList(ByDataTypeResourceList source)
			: base(source)
		{
			Title = source.Title;
			DataType = source.DataType;
		}
	}
}
