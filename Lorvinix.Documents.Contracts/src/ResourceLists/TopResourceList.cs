/*
 * A resource list described by a title, a data type, a result limit and an optional resource type.
 * The ParametersDictionary constructor requires Title, DataType and ResultLimit and reads
 * ResourceType only if present. ToParametersDictionary writes the kind entry "Top", the three
 * required values (ResultLimit as invariant-culture text), and ResourceType only when it is
 * non-null, so both directions agree on which keys are optional. Validate and IsEquivalentTo cover
 * the same four values.
 */
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public sealed class TopResourceList : ResourceList
	{
		public TopResourceList()
		{
		}

		public TopResourceList(ParametersDictionary pd)
		{
			string s;
			if (!pd.TryGetValue("Title", out s))
				throw new InvalidDataException("Title not found while loading TopResourceList from ParametersDictionary");
			Title = s;
			if (!pd.TryGetValue("DataType", out s))
				throw new InvalidDataException("DataType not found while loading TopResourceList from ParametersDictionary");
			DataType = s;
			if (!pd.TryGetValue("ResultLimit", out s))
				throw new InvalidDataException("ResultLimit not found while loading TopResourceList from ParametersDictionary");
			// int.Parse throws on non-integer text. For example, "25" becomes 25.
			ResultLimit = int.Parse(s);
			// An absent key leaves ResourceType null, and the null value is then skipped when
			// writing back.
			ResourceType = pd.GetValueOrDefault("ResourceType");
		}

		public override ResourceListKind Kind
		{
			get { return ResourceListKind.Top; }
		}

		[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
		public string Title { get; set; }

		[JsonProperty("dataType", NullValueHandling = NullValueHandling.Ignore)]
		public string DataType { get; set; }

		[JsonProperty("resultLimit", NullValueHandling = NullValueHandling.Ignore)]
		public int ResultLimit { get; set; }

		[JsonProperty("resourceType", NullValueHandling = NullValueHandling.Ignore)]
		public string ResourceType { get; set; }

		public TopResourceList Clone()
		{
			return (TopResourceList)CloneCore();
		}

		public override ParametersDictionary ToParametersDictionary()
		{
			var builder = new ParametersDictionaryBuilder();
			builder.Add("", "Top");
			builder.Add("Title", Title);
			builder.Add("DataType", DataType);
			builder.Add("ResultLimit", ResultLimit.ToString(CultureInfo.InvariantCulture));
			// The key is omitted when ResourceType is null, which matches the constructor's
			// optional read.
			this.ResourceType.IfNotNull(x => builder.Add("ResourceType", x));
			return builder.ToParametersDictionary();
		}

		public override void Validate()
		{
			// Title may be empty but not null. DataType must be non-empty. ResultLimit is not
			// checked.
			if (Title == null)
				throw new SyncItemException("Top resource list title cannot be null.");
			if (DataType.IsNullOrEmpty())
				throw new SyncItemException("Top resource list data type cannot be null.");
		}

		protected override bool IsEquivalentToCore(ResourceList other)
		{
			var value = other as TopResourceList;
			// An instance of another ResourceList subclass gives false. All four values must
			// match.
			return value != null && value.Title == this.Title && value.DataType == this.DataType && value.ResultLimit == this.ResultLimit && value.ResourceType == this.ResourceType;
		}

		protected override ResourceList CloneCore()
		{
			return new TopResourceList(this);
		}

		private TopResourceList(TopResourceList source)
			: base(source)
		{
			this.Title = source.Title;
			this.DataType = source.DataType;
			this.ResultLimit = source.ResultLimit;
			this.ResourceType = source.ResourceType;
		}
	}
}
