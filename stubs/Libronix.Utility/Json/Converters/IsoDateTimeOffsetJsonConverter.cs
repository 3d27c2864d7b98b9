// Stands in for Libronix.Utility.Json.Converters.IsoDateTimeOffsetJsonConverter (outside utility library).
using System;

namespace Libronix.Utility.Json.Converters
{
	/// <summary>
	/// Writes a DateTimeOffset as ISO 8601 with its offset ("Z" for UTC).
	/// </summary>
	public sealed class IsoDateTimeOffsetJsonConverter : IsoDateConverterBase<DateTimeOffset>
	{
		protected override DateTimeOffset? Parse(string text) => ParseOffset(text);

		protected override string Format(DateTimeOffset value) => value.ToIso8601();

		protected override DateTimeOffset FromDate(object value) => value is DateTimeOffset offset ? offset : new DateTimeOffset(DateTime.SpecifyKind((DateTime) value, DateTimeKind.Utc));
	}
}
