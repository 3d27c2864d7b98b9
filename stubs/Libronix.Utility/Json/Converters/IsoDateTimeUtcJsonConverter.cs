// Stands in for Libronix.Utility.Json.Converters.IsoDateTimeUtcJsonConverter (outside utility library).
using System;

namespace Libronix.Utility.Json.Converters
{
	/// <summary>
	/// Writes a DateTime as UTC ISO 8601 ("...Z"); reads any ISO 8601 date and time as UTC.
	/// </summary>
	public sealed class IsoDateTimeUtcJsonConverter : IsoDateConverterBase<DateTime>
	{
		protected override DateTime? Parse(string text) => ParseOffset(text)?.UtcDateTime;

		protected override string Format(DateTime value) => value.ToIso8601();

		protected override DateTime FromDate(object value) => value is DateTimeOffset offset ? offset.UtcDateTime : ((DateTime) value).ToUniversalTime();
	}
}
