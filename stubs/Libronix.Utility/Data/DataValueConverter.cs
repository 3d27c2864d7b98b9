// Stands in for the value conversions of Libronix.Utility.Data (outside utility library): database values to and from .NET types.
using System;
using System.Globalization;

namespace Libronix.Utility.Data
{
	/// <summary>
	/// Converts column values (SQLite gives long, double, string, byte[] or null) to the requested type, and
	/// parameter values to storable ones. A Guid is stored as its 16 bytes and read from bytes or text; a bool
	/// as 0 or 1; an enum as its integer; a DateTimeOffset as ISO 8601 text.
	/// </summary>
	public static class DataValueConverter
	{
		public static T Convert<T>(object value) => (T) Convert(value, typeof(T));

		public static object Convert(object value, Type type)
		{
			var underlyingType = Nullable.GetUnderlyingType(type);
			if (value == null || value is DBNull)
			{
				if (type.IsValueType && underlyingType == null)
					throw new InvalidCastException("Null can't be converted to " + type.Name + ".");
				return null;
			}

			var targetType = underlyingType ?? type;
			if (targetType.IsInstanceOfType(value))
				return value;
			if (targetType == typeof(Guid))
				return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(System.Convert.ToString(value, CultureInfo.InvariantCulture));
			if (targetType == typeof(bool))
				return value is string text ? text == "1" || bool.Parse(text) : System.Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
			if (targetType.IsEnum)
				return Enum.ToObject(targetType, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if (targetType == typeof(DateTimeOffset))
				return DateTimeOffsetUtility.ParseIso8601(System.Convert.ToString(value, CultureInfo.InvariantCulture));
			if (targetType == typeof(string))
				return value is byte[] ? throw new InvalidCastException("A blob can't be read as a string.") : System.Convert.ToString(value, CultureInfo.InvariantCulture);
			return System.Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
		}

		public static object ToParameterValue(object value)
		{
			switch (value)
			{
			case null:
				return DBNull.Value;
			case Guid guid:
				return guid.ToByteArray();
			case bool boolean:
				return boolean ? 1L : 0L;
			case Enum enumValue:
				return System.Convert.ToInt64(enumValue, CultureInfo.InvariantCulture);
			case DateTimeOffset dateTimeOffset:
				return dateTimeOffset.ToIso8601();
			default:
				return value;
			}
		}
	}
}
