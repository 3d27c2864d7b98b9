/*
 * Reads polymorphic ResourceList JSON. It loads the value into a token tree, reads its string
 * "kind" property, creates the matching subclass, and lets the serializer fill that instance from
 * the same tree. CanWrite returns false, so this converter takes no part in writing, and WriteJson
 * throws if it is ever reached. A missing kind, a non-string kind or an unrecognized kind raises
 * FormatException.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	public class ResourceListJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(ResourceList);
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null yields null before any token is read.
			if (reader.TokenType == JsonToken.Null)
				return null;

			// The whole value is buffered so it can be read twice: once here to inspect "kind",
			// and again through CreateReader to populate the instance.
			var root = JToken.ReadFrom(reader);

			// It's weird for a resource list to not have a value
			// since having at least some properties is necessary for
			// a resource list class to be created.
			if (!root.HasValues)
				throw new FormatException("Json has no content");

			var kind = root["kind"];
			if (kind == null)
				throw new FormatException("Required property 'kind' not found while deserializing resource list JSON.");
			if (kind.Type != JTokenType.String)
				throw new FormatException("Property 'kind' was expected to be of type 'JTokenType.String' but was found to be of type '" + kind.Type + "' while deserializing resource list JSON.");

			var kindValue = kind.Value<string>();
			if (kindValue == null)
				throw new FormatException("Value of 'kind' cannot be null");

			// Matching is exact and case-sensitive, so "All" falls to the default case. Each case
			// populates a fresh instance from a new reader over the buffered tree.
			switch (kindValue)
			{
				case "all":
					var allList = new AllResourceList();
					serializer.Populate(root.CreateReader(), allList);
					return allList;
				case "byDataType":
					var byDataTypeList = new ByDataTypeResourceList();
					serializer.Populate(root.CreateReader(), byDataTypeList);
					return byDataTypeList;
				case "collection":
					var collectionList = new CollectionResourceList();
					serializer.Populate(root.CreateReader(), collectionList);
					return collectionList;
				case "composite":
					var compositeList = new CompositeResourceList();
					serializer.Populate(root.CreateReader(), compositeList);
					return compositeList;
				case "groupedText":
					var groupedTextList = new GroupedTextResourceList();
					serializer.Populate(root.CreateReader(), groupedTextList);
					return groupedTextList;
				case "multiple":
					var multipleList = new MultipleResourceList();
					serializer.Populate(root.CreateReader(), multipleList);
					return multipleList;
				case "myContent":
					var myContentList = new MyContentResourceList();
					serializer.Populate(root.CreateReader(), myContentList);
					return myContentList;
				case "open":
					var openList = new OpenResourceList();
					serializer.Populate(root.CreateReader(), openList);
					return openList;
				case "single":
					var singleList = new SingleResourceList();
					serializer.Populate(root.CreateReader(), singleList);
					return singleList;
				case "top":
					var topList = new TopResourceList();
					serializer.Populate(root.CreateReader(), topList);
					return topList;
				default:
					throw new FormatException("Unknown resource list kind \"" + kindValue + "\"");
			}
		}

		/// <summary>
		/// Returns null when the property is absent, and throws FormatException when it is present
		/// with a token type other than the expected one.
		/// </summary>
		private JToken GetProperty(JToken token, string propertyName, JTokenType type)
		{
			var value = token[propertyName];
			if (value == null)
				return null;
			if (value.Type != type)
				throw new FormatException("Property \"" + propertyName + "\" was expected to be of type " + type + " but was found to be of type " + value.Type + " while deserializing resource list JSON.");
			return value;
		}
	}
}
