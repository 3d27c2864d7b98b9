/*
 * Serializes NotesItemRevisionId as a JSON object with exactly two string properties, id and rev,
 * written with ToLowerNoDashString and read back with FromLowerNoDashString. ReadJson accepts null
 * or an object. It throws FormatException on unknown properties, on non-string values and when id
 * or rev is missing.
 */
using System;
using Libronix.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class NotesItemRevisionIdJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(NotesItemRevisionId);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			NotesItemRevisionId valueCasted = (NotesItemRevisionId) value;
			writer.WriteStartObject();
			writer.WritePropertyName("id");
			writer.WriteValue(valueCasted.Id.ToLowerNoDashString());
			writer.WritePropertyName("rev");
			writer.WriteValue(valueCasted.Revision.ToLowerNoDashString());
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}
			else if (reader.TokenType == JsonToken.StartObject)
			{
				var revisionId = new NotesItemRevisionId();
				bool idFound = false;
				bool revFound = false;
				// The first Read steps past StartObject. Each branch reads the value and then
				// reads again to land on the next property name, so the loop ends with the reader
				// on the object's EndObject token.
				for (reader.Read(); reader.TokenType == JsonToken.PropertyName; /**/)
				{
					// A repeated id or rev overwrites the earlier value, and any other property,
					// such as a serialized HasV3Data, throws.
					if (object.Equals(reader.Value, "id"))
					{
						reader.Read();
						if (reader.TokenType == JsonToken.String)
						{
							revisionId.Id = ((string)reader.Value).FromLowerNoDashString();
							idFound = true;
						}
						else
						{
							throw new FormatException("Property 'id' has wrong type.");
						}
						reader.Read();
					}
					else if (object.Equals(reader.Value, "rev"))
					{
						reader.Read();
						if (reader.TokenType == JsonToken.String)
						{
							revisionId.Revision = ((string)reader.Value).FromLowerNoDashString();
							revFound = true;
						}
						else
						{
							throw new FormatException("Property 'rev' has wrong type.");
						}
						reader.Read();
					}
					else
					{
						throw new FormatException("Unexpected property name " + reader.Value);
					}
				}
				// Need to check for missing properties
				if (!idFound)
				{
					throw new FormatException("Missing required 'id'.");
				}
				if (!revFound)
				{
					throw new FormatException("Missing required 'rev'.");
				}
				return revisionId;
			}
			else
			{
				throw new FormatException("Unexpected " + reader.TokenType.ToString());
			}
		}
	}
}
