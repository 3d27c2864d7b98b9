/*
 * Writes a notes item revision cross-reference as a two-property JSON object of lower-case,
 * dash-free GUID strings, and reads it back with a strict hand-written parser. WriteJson emits
 * only "id" and "rev", so HasV3Data is never written and a deserialized instance always has it
 * false. ReadJson accepts either null or an object whose two properties may come in either order.
 * Any other token, unknown property, non-string value, or missing "id" or "rev" throws
 * FormatException.
 */
using System;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    /// <summary>
    /// Converts <see cref="NotesItemRevisionId"/> to and from JSON.
    /// </summary>
    public sealed class NotesItemRevisionIdJsonConverter : JsonConverter
    {
        #region CanConvert method

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(NotesItemRevisionId);
        }
        #endregion

        #region WriteJson method

        /// <summary>
        /// Writes the JSON representation of the object.
        /// </summary>
        /// <param name="writer">The <see cref="JsonWriter"/> to write to.</param>
        /// <param name="value">The value.</param>
        /// <param name="serializer">The calling serializer.</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var revId = (NotesItemRevisionId)value;
            writer.WriteStartObject();

            writer.WritePropertyName("id");
            // This is the same string form that FromLowerNoDashString parses in ReadJson, so Id
            // and Revision round-trip.
            writer.WriteValue(revId.Id.ToLowerNoDashString());

            writer.WritePropertyName("rev");
            writer.WriteValue(revId.Revision.ToLowerNoDashString());

            writer.WriteEndObject();
        }
        #endregion

        #region ReadJson method

        /// <summary>
        /// Reads the JSON representation of the object.
        /// </summary>
        /// <param name="reader">The <see cref="JsonReader"/> to read from.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="existingValue">The existing value of object being read.</param>
        /// <param name="serializer">The calling serializer.</param>
        /// <returns>The object value.</returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // A JSON null gives a null reference, not an empty cross-reference.
                return null;
            }

            if (reader.TokenType == JsonToken.StartObject)
            {
                var result = new NotesItemRevisionId();
                Boolean idIsRead = false, revIsRead = false;
                // Moves from StartObject to the first property name. For "{}" it moves straight to
                // EndObject, which then fails the missing-'id' check.
                reader.Read();
                // The loop ends on EndObject, and the reader is left there when the method
                // returns.
                while (reader.TokenType == JsonToken.PropertyName)
                {
                    if (Object.Equals(reader.Value, "id"))
                    {
                        reader.Read();
                        if (reader.TokenType == JsonToken.String)
                        {
                            // If "id" appears twice, the later value overwrites the earlier one
                            // instead of failing.
                            result.Id = ((String)reader.Value).FromLowerNoDashString();
                            idIsRead = true;
                        }
                        else throw new FormatException("Property 'id' has wrong type.");
                        // Steps past the value to the next property name or to EndObject, which
                        // the loop condition tests.
                        reader.Read();
                    }
                    else if (Object.Equals(reader.Value, "rev"))
                    {
                        reader.Read();
                        if (reader.TokenType == JsonToken.String)
                        {
                            result.Revision = ((String)reader.Value).FromLowerNoDashString();
                            revIsRead = true;
                        }
                        else throw new FormatException("Property 'rev' has wrong type.");
                        reader.Read();
                    }
                    else throw new FormatException("Unexpected property name " + reader.Value);
                }
                // Both properties are required, matching Required.Always on Id and Revision in
                // NotesItemRevisionId.
                if (!idIsRead) throw new FormatException("Missing required 'id'.");
                if (!revIsRead) throw new FormatException("Missing required 'rev'.");
                return result;
            }

            // Any other starting token, such as a bare string or an array, is rejected.
            throw new FormatException("Unexpected " + reader.TokenType);
        }

        #endregion
    }
}
