/*
 * Reads and writes an ItemRevisionId as a JSON object with string properties id and rev, each a
 * GUID in lowercase form with no dashes. Reading is strict: a JSON null gives null, any other
 * non-object token throws FormatException, and so does an unknown property, a non-string value or
 * a missing property.
 */
namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    using Libronix.Utility;
    using Newtonsoft.Json;
    using System;

    public sealed class ItemRevisionIdJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(ItemRevisionId));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            if (reader.TokenType != JsonToken.StartObject)
            {
                throw new FormatException("Unexpected " + reader.TokenType);
            }
            ItemRevisionId id = new ItemRevisionId();
            bool hasId = false;
            bool hasRevision = false;
            // Each branch consumes its name and its value, so the loop sees the next property name
            // or stops at EndObject. The reader is then left on the object's end token.
            reader.Read();
            while (reader.TokenType == JsonToken.PropertyName)
            {
                if (object.Equals(reader.Value, "id"))
                {
                    reader.Read();
                    if (reader.TokenType != JsonToken.String)
                    {
                        throw new FormatException("Property 'id' has wrong type.");
                    }
                    // A repeated id or rev is not rejected, and the later value overwrites the
                    // earlier one.
                    id.Id = GuidUtility.FromLowerNoDashString((string) reader.Value);
                    hasId = true;
                    reader.Read();
                    continue;
                }
                if (object.Equals(reader.Value, "rev"))
                {
                    reader.Read();
                    if (reader.TokenType != JsonToken.String)
                    {
                        throw new FormatException("Property 'rev' has wrong type.");
                    }
                    id.Revision = GuidUtility.FromLowerNoDashString((string) reader.Value);
                    hasRevision = true;
                    reader.Read();
                    continue;
                }
                throw new FormatException("Unexpected property name " + reader.Value);
            }
            // Both properties are required, and their order in the object does not matter.
            if (!hasId)
            {
                throw new FormatException("Missing required 'id'.");
            }
            if (!hasRevision)
            {
                throw new FormatException("Missing required 'rev'.");
            }
            return id;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ItemRevisionId id = (ItemRevisionId) value;
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            // Both GUIDs are written in the same lowercase form with no dashes that ReadJson
            // expects, so the output reads back as an equal value.
            writer.WriteValue(id.Id.ToLowerNoDashString());
            writer.WritePropertyName("rev");
            writer.WriteValue(id.Revision.ToLowerNoDashString());
            writer.WriteEndObject();
        }
    }
}
