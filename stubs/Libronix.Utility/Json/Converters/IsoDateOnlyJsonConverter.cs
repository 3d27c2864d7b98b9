// Stands in for Libronix.Utility.Json.Converters.IsoDateOnlyJsonConverter (outside utility library).
using System;
using System.Globalization;

namespace Libronix.Utility.Json.Converters
{
	/// <summary>
	/// Writes the date part of a DateTime as "yyyy-MM-dd"; reads that form (or a full ISO date and time, keeping its date).
	/// </summary>
	public sealed class IsoDateOnlyJsonConverter : IsoDateConverterBase<DateTime>
	{
		protected override DateTime? Parse(string text)
		{
			if (DateTime.TryParseExact(text, "yyyy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
				return date;
			return ParseOffset(text)?.Date;
		}

		protected override string Format(DateTime value) => value.ToString("yyyy'-'MM'-'dd", CultureInfo.InvariantCulture);

		protected override DateTime FromDate(object value) => value is DateTimeOffset offset ? offset.Date : ((DateTime) value).Date;
	}
}
