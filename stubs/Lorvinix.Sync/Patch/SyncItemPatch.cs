// Stands in for Lorvinix.Sync.Patch.SyncItemPatch (outside sync library): a change to the JSON of a sync item,
// written as a JSON merge patch (RFC 7386): each property of the patch replaces the one of the item, null removes
// it, and objects are patched property by property. In JSON, the patch is that object.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync.Patch
{
	/// <summary>
	/// A JSON merge patch for a sync item.
	/// </summary>
	[JsonConverter(typeof(SyncItemPatchJsonConverter))]
	public sealed class SyncItemPatch
	{
		/// <summary>
		/// Creates a patch from its JSON object.
		/// </summary>
		public SyncItemPatch(JObject mergePatch)
		{
			MergePatch = mergePatch ?? throw new ArgumentNullException(nameof(mergePatch));
		}

		/// <summary>
		/// The merge patch.
		/// </summary>
		public JObject MergePatch { get; }

		/// <summary>
		/// Creates the patch that turns the original JSON into the changed JSON.
		/// </summary>
		public static SyncItemPatch Create(JObject original, JObject changed)
		{
			return new SyncItemPatch(Diff(original, changed));
		}

		/// <summary>
		/// Returns a patched copy of the target.
		/// </summary>
		public JToken Apply(JToken target)
		{
			return Merge(target, MergePatch);
		}

		/// <summary>
		/// Creates a copy of the patch.
		/// </summary>
		public SyncItemPatch Clone()
		{
			return new SyncItemPatch((JObject) MergePatch.DeepClone());
		}

		static JToken Merge(JToken target, JToken patch)
		{
			if (!(patch is JObject patchObject))
				return patch.DeepClone();
			JObject result = target is JObject targetObject ? (JObject) targetObject.DeepClone() : new JObject();
			foreach (JProperty property in patchObject.Properties())
			{
				if (property.Value.Type == JTokenType.Null)
					result.Remove(property.Name);
				else
					result[property.Name] = Merge(result[property.Name], property.Value);
			}
			return result;
		}

		static JObject Diff(JObject original, JObject changed)
		{
			var patch = new JObject();
			foreach (JProperty property in original.Properties())
			{
				if (changed[property.Name] == null)
					patch[property.Name] = JValue.CreateNull();
			}
			foreach (JProperty property in changed.Properties())
			{
				JToken originalValue = original[property.Name];
				if (originalValue is JObject originalObject && property.Value is JObject changedObject)
				{
					JObject inner = Diff(originalObject, changedObject);
					if (inner.HasValues)
						patch[property.Name] = inner;
				}
				else if (originalValue == null || !JToken.DeepEquals(originalValue, property.Value))
				{
					patch[property.Name] = property.Value.DeepClone();
				}
			}
			return patch;
		}

		sealed class SyncItemPatchJsonConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType) => objectType == typeof(SyncItemPatch);

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return reader.TokenType == JsonToken.Null ? null : new SyncItemPatch(JObject.Load(reader));
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				((SyncItemPatch) value).MergePatch.WriteTo(writer);
			}
		}
	}
}
