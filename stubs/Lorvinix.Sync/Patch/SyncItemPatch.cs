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
		/// Creates a copy of the patch.
		/// </summary>
		public SyncItemPatch Clone()
		{
			return new SyncItemPatch((JObject) MergePatch.DeepClone());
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
