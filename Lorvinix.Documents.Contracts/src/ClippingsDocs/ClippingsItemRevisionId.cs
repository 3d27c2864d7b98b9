/*
 * Pairs a clipping item's Id with its Revision and handles that pair's JSON form. The class-level
 * attribute routes serialization through ClippingsItemRevisionIdJsonConverter, which writes and
 * reads an object holding "id" and "rev" as lowercase, dashless GUID strings. IdentityComparer
 * matches ids across all revisions of one item, while EquivalenceComparer and IsEquivalentTo also
 * require the same Revision.
 */
using System;
using System.Collections.Generic;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    /// <summary>Identifies a particular revision of a <see cref="ClippingsItemRevisionData"/>.</summary>
    /// <remarks>
    /// It can be serialized to JSON using <see cref="ClippingsItemRevisionIdJsonConverter"/>.
    /// </remarks>
    [JsonConverter(typeof(ClippingsItemRevisionIdJsonConverter))]
    public sealed class ClippingsItemRevisionId : IHasEquivalence<ClippingsItemRevisionId>
    {
        /// <summary>
        /// Compares just the <see cref="Id"/>. This is useful for uniquely identifying a clippings item
        /// across multiple revisions.
        /// </summary>
        public static readonly IEqualityComparer<ClippingsItemRevisionId> IdentityComparer = new IdentityComparerImpl();
        /// <summary>Compares both <see cref="Id"/> and <see cref="Revision"/>.</summary>
        public static readonly IEqualityComparer<ClippingsItemRevisionId> EquivalenceComparer = new EquivalenceComparerImpl();

        /// <summary>Initializes a new instance of the <see cref="ClippingsItemRevisionId"/> class.</summary>
        public ClippingsItemRevisionId() { }

        /// <summary>Gets / sets the ID of the clippings item.</summary>
        [JsonProperty("id", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>Gets / sets the revision ID of the clippings item.</summary>
        [JsonProperty("rev", Required = Required.Always)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Revision { get; set; }

        /// <summary>Creates a copy of this instance.</summary>
        public ClippingsItemRevisionId Clone()
        {
            // The private copy constructor copies both Guid values, so the clone shares no state
            // with this instance.
            return new ClippingsItemRevisionId(this);
        }

        /// <summary>Returns true if this instance's content is equivalent to that of other.</summary>
        public bool IsEquivalentTo(ClippingsItemRevisionId other)
        {
            // A null argument is never equivalent; otherwise both Id and Revision must match.
            return (other != null) && (other.Id == Id) && (other.Revision == Revision);
        }

        private ClippingsItemRevisionId(ClippingsItemRevisionId source)
        {
            Id = source.Id;
            Revision = source.Revision;
        }

        private sealed class IdentityComparerImpl : IEqualityComparer<ClippingsItemRevisionId>
        {
            public bool Equals(ClippingsItemRevisionId x, ClippingsItemRevisionId y)
            {
                // Two nulls are equal and a single null is not, so the same item at revisions A
                // and B compares equal here.
                return (x == null) ? (y == null) : (y != null && x.Id == y.Id);
            }

            public int GetHashCode(ClippingsItemRevisionId obj)
            {
                // Only Id is hashed, matching Equals, so every revision of one item lands in the
                // same hash bucket.
                return obj.Id.GetHashCode();
            }
        }

        private sealed class EquivalenceComparerImpl : IEqualityComparer<ClippingsItemRevisionId>
        {
            public bool Equals(ClippingsItemRevisionId x, ClippingsItemRevisionId y)
            {
                return (x == null) ? (y == null) : (y != null && x.Id == y.Id && x.Revision == y.Revision);
            }

            public int GetHashCode(ClippingsItemRevisionId obj)
            {
                // Both parts feed the hash because Equals compares both, keeping equal pairs on
                // equal hash codes.
                return HashCodeUtility.CombineHashCodes(obj.Id.GetHashCode(), obj.Revision.GetHashCode());
            }
        }
    }

    /// <summary>JSON converter that can serialize ClippingsItemRevisionId.</summary>
    public sealed class ClippingsItemRevisionIdJsonConverter : JsonConverter
    {
        /// <inheritdoc />
        public override bool CanConvert(Type objectType)
        {
            // Only the exact type matches, and that type is sealed.
            return objectType == typeof(ClippingsItemRevisionId);
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var revisionId = (ClippingsItemRevisionId)value;
            writer.WriteStartObject();
            // Writes "id" before "rev"; ReadJson accepts the two properties in either order.
            writer.WritePropertyName("id"); writer.WriteValue(revisionId.Id.ToLowerNoDashString());
            writer.WritePropertyName("rev"); writer.WriteValue(revisionId.Revision.ToLowerNoDashString());
            writer.WriteEndObject();
        }

        /// <inheritdoc />
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null reads as a null instance rather than an error.
            if (reader.TokenType == JsonToken.Null)
                return null;

            if (reader.TokenType == JsonToken.StartObject)
            {
                var revisionId = new ClippingsItemRevisionId();
                var readId = false;
                var readRevision = false;
                // Moves off StartObject onto the first property name, or straight onto EndObject
                // for "{}", which skips the loop and then fails the missing 'id' check.
                reader.Read();
                // The loop ends on the first token that is not a property name, normally
                // EndObject, so the reader stops on the object's last token.
                while (reader.TokenType == JsonToken.PropertyName)
                {
                    // Property names are matched case-sensitively, and any name other than "id" or
                    // "rev" throws.
                    if (Equals(reader.Value, "id"))
                    {
                        // Steps onto the value; numbers, nulls or nested objects here throw
                        // instead of being converted.
                        reader.Read();
                        if (reader.TokenType == JsonToken.String)
                        {
                            revisionId.Id = ((string)reader.Value).FromLowerNoDashString();
                            readId = true;
                        }
                        else
                            throw new FormatException("Property 'id' has wrong type.");
                        // Steps past the value to the next property name or to EndObject. A
                        // repeated "id" simply overwrites the earlier value.
                        reader.Read();
                    }
                    else if (Equals(reader.Value, "rev"))
                    {
                        reader.Read();
                        if (reader.TokenType == JsonToken.String)
                        {
                            revisionId.Revision = ((string)reader.Value).FromLowerNoDashString();
                            readRevision = true;
                        }
                        else
                            throw new FormatException("Property 'rev' has wrong type.");
                        reader.Read();
                    }
                    else
                        throw new FormatException("Unexpected property name " + reader.Value);
                }

                // Both flags must be set, so an object lacking either property is rejected even
                // though the Guid fields already default to empty.
                if (!readId)
                    throw new FormatException("Missing required 'id'.");
                if (!readRevision)
                    throw new FormatException("Missing required 'rev'.");
                // Any starting token other than null or StartObject, such as a bare string, falls
                // to the FormatException below.
                return revisionId;
            }
            else
                throw new FormatException("Unexpected " + reader.TokenType.ToString());
        }
    }
}
