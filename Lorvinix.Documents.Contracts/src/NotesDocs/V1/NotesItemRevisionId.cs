/*
 * Identifies one revision of a notes item by an Id and Revision GUID pair. IdentityComparer
 * matches on Id alone, so different revisions of the same item count as equal; EquivalenceComparer
 * also requires the same Revision. The attached converter writes the pair as an object with "id"
 * and "rev" strings and reads it back strictly, throwing FormatException on any other shape.
 * HasV3Data is copied by Clone and compared by IsEquivalentTo, but the converter neither writes
 * nor reads it, so the flag is lost in a JSON round trip.
 */
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Lorvinix.Sync;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    /// <summary>
    /// A specific, unique revision of a notes item.
    /// </summary>
    [JsonConverter(typeof(NotesItemRevisionIdJsonConverter))]
    public sealed class NotesItemRevisionId : IHasEquivalence<NotesItemRevisionId>
    {
        /// <summary>
        /// A comparer that considers ItemId.Id, but not ItemId.Revision, to determine equality.
        /// </summary>
        public static readonly IEqualityComparer<NotesItemRevisionId> IdentityComparer = new IdentityComparerImpl();
        private sealed class IdentityComparerImpl : IEqualityComparer<NotesItemRevisionId>
        {
            public bool Equals(NotesItemRevisionId x, NotesItemRevisionId y)
            {
                // Two nulls are equal and a null never equals a non-null. Otherwise only Id is
                // compared, so revisions A and B of the same item match.
                return x == null ? y == null : (y != null && x.Id == y.Id);
            }

            public int GetHashCode(NotesItemRevisionId obj)
            {
                // Hashes only Id, which keeps it consistent with Equals; a null argument throws
                // here.
                return obj.Id.GetHashCode();
            }
        }

        /// <summary>
        /// A comparer that considers ItemId.Id and ItemId.Revision to determine equality.
        /// </summary>
        public static readonly IEqualityComparer<NotesItemRevisionId> EquivalenceComparer = new EquivalenceComparerImpl();
        private sealed class EquivalenceComparerImpl : IEqualityComparer<NotesItemRevisionId>
        {
            public bool Equals(NotesItemRevisionId x, NotesItemRevisionId y)
            {
                // Uses the same null rules as IdentityComparer but also requires equal Revision.
                // HasV3Data is not compared, unlike in IsEquivalentTo.
                return x == null ? y == null : (y != null && x.Id == y.Id && x.Revision == y.Revision);
            }

            public int GetHashCode(NotesItemRevisionId obj)
            {
                // Combines both GUID hashes, so pairs that Equals treats as equal get the same
                // hash.
                return HashCodeUtility.CombineHashCodes(obj.Id.GetHashCode(), obj.Revision.GetHashCode());
            }
        }

        public NotesItemRevisionId() { }

        /// <summary>
        /// The item's unique identifier, which is the same for all revisions of the item.
        /// </summary>
        [JsonProperty(PropertyName = "id", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>
        /// The specific revision of the item.
        /// </summary>
        [JsonProperty(PropertyName = "rev", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>
        /// A value indicating whether this note is known to contain data from 3.0+ clients.
        /// </summary>
        [JsonIgnore]
        public bool HasV3Data { get; set; }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        public NotesItemRevisionId Clone() => new NotesItemRevisionId(this);

        /// <summary>
        /// Used by Clone. Guid and bool are value types, so the copy shares no state with the
        /// source.
        /// </summary>
        private NotesItemRevisionId(NotesItemRevisionId source)
        {
            Id = source.Id;
            Revision = source.Revision;
            HasV3Data = source.HasV3Data;
        }

        /// <summary>
        /// Checks whether the given object has the same values as this one.
        /// </summary>
        public bool IsEquivalentTo(NotesItemRevisionId other)
        {
            // Stricter than EquivalenceComparer: the HasV3Data flags must also match.
            return other != null && other.Id == Id && other.Revision == Revision && other.HasV3Data == HasV3Data;
        }
    }

    /// <summary>
    /// Converts a NotesItemRevisionId to a JSON Object.
    /// </summary>
    public sealed class NotesItemRevisionIdJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(NotesItemRevisionId);
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The cast throws if the value is not a NotesItemRevisionId, which CanConvert limits
            // this converter to.
            NotesItemRevisionId id = (NotesItemRevisionId)value;
            writer.WriteStartObject();
            writer.WritePropertyName("id");
            // Both GUIDs are written through ToLowerNoDashString, and ReadJson parses them back
            // with FromLowerNoDashString.
            writer.WriteValue(id.Id.ToLowerNoDashString());
            writer.WritePropertyName("rev");
            writer.WriteValue(id.Revision.ToLowerNoDashString());
            writer.WriteEndObject();
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null gives a null reference rather than an exception.
            if (reader.TokenType == JsonToken.Null)
                return null;

            if (reader.TokenType == JsonToken.StartObject)
            {
                NotesItemRevisionId id = new NotesItemRevisionId();
                bool gotId = false;
                bool gotRev = false;
                // Moves from StartObject onto the first property name. The loop runs while the
                // reader is on a PropertyName and stops at EndObject. An empty object therefore
                // falls through to the missing 'id' check.
                reader.Read();
                while (reader.TokenType == JsonToken.PropertyName)
                {
                    if (Equals(reader.Value, "id"))
                    {
                        reader.Read();
                        // Only a JSON string is accepted. A number, null or nested object throws.
                        if (reader.TokenType == JsonToken.String)
                        {
                            id.Id = ((string)reader.Value).FromLowerNoDashString();
                            gotId = true;
                        }
                        else
                        {
                            throw new FormatException("Property 'id' has wrong type.");
                        }
                        // Steps past the value onto the next property name or EndObject, which is
                        // what the loop condition tests.
                        reader.Read();
                    }
                    else if (Equals(reader.Value, "rev"))
                    {
                        reader.Read();
                        if (reader.TokenType == JsonToken.String)
                        {
                            id.Revision = ((string)reader.Value).FromLowerNoDashString();
                            gotRev = true;
                        }
                        else
                        {
                            throw new FormatException("Property 'rev' has wrong type.");
                        }
                        reader.Read();
                    }
                    else
                    {
                        // Unknown properties are rejected rather than skipped.
                        throw new FormatException("Unexpected property name " + reader.Value);
                    }
                }
                // The properties may come in either order. A repeated property overwrites the
                // earlier value, but both must appear at least once.
                if (!gotId)
                    throw new FormatException("Missing required 'id'.");
                if (!gotRev)
                    throw new FormatException("Missing required 'rev'.");

                return id;
            }
            // Any other starting token, such as an array or a bare string, is rejected.
            throw new FormatException("Unexpected " + reader.TokenType);
        }
    }
}
