// Stand-in for Torbevex.Data's row mapping (outside data-access library): scalars, DTOs by column name, and value
// tuples by position, where a DTO inside a tuple takes the following columns it has properties for, up to a
// column named "null" (a `null` select column separates two DTOs), and a DTO whose columns are all null is null.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torbevex.Data
{
	internal static class DbRecordMapper
	{
		public static Func<DbDataReader, T> Create<T>(DbDataReader reader)
		{
			var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
			var type = typeof(T);
			if (IsTupleType(type))
			{
				int index = 0;
				var readers = new List<Func<DbDataReader, object>>();
				foreach (var elementType in GetTupleElementTypes(type))
					readers.Add(CreateElementReader(elementType, names, ref index, isTupleElement: true));
				return record => (T) CreateTuple(type, readers.Select(x => x(record)).ToArray());
			}

			int start = 0;
			var elementReader = CreateElementReader(type, names, ref start, isTupleElement: false);
			return record => (T) elementReader(record);
		}

		private static Func<DbDataReader, object> CreateElementReader(Type type, IReadOnlyList<string> names, ref int index, bool isTupleElement)
		{
			if (IsScalarType(type))
			{
				int column = index++;
				if (column >= names.Count)
					throw new InvalidOperationException($"Too few columns to read {type.Name}.");
				return record => ConvertValue(record.GetValue(column), type);
			}

			var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.CanWrite && x.GetIndexParameters().Length == 0)
				.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase);
			var columns = new List<(int Column, PropertyInfo Property)>();
			var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			while (index < names.Count)
			{
				var name = names[index];
				if (isTupleElement && columns.Count != 0 && string.Equals(name, "null", StringComparison.OrdinalIgnoreCase))
				{
					// the separator column ends this DTO
					index++;
					break;
				}
				if (!properties.TryGetValue(name, out var property) || !used.Add(property.Name))
				{
					if (isTupleElement)
						break;
					index++;
					continue;
				}
				columns.Add((index, property));
				index++;
			}

			return record =>
			{
				var values = columns.Select(x => record.GetValue(x.Column)).ToList();
				if (isTupleElement && values.All(x => x is DBNull))
					return null;
				var item = Activator.CreateInstance(type);
				for (int i = 0; i < columns.Count; i++)
					columns[i].Property.SetValue(item, ConvertValue(values[i], columns[i].Property.PropertyType));
				return item;
			};
		}

		public static object ConvertValue(object value, Type type)
		{
			if (value is null || value is DBNull)
				return type.IsValueType && Nullable.GetUnderlyingType(type) is null ? Activator.CreateInstance(type) : null;
			var targetType = Nullable.GetUnderlyingType(type) ?? type;
			if (targetType.IsInstanceOfType(value))
				return value;
			if (targetType.IsEnum)
				return Enum.ToObject(targetType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if (targetType == typeof(bool))
				return value is string text ? text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
			if (targetType == typeof(string))
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			if (targetType == typeof(Guid))
				return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(Convert.ToString(value, CultureInfo.InvariantCulture));
			return Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
		}

		private static bool IsScalarType(Type type)
		{
			var targetType = Nullable.GetUnderlyingType(type) ?? type;
			return targetType.IsPrimitive || targetType.IsEnum || targetType == typeof(string) || targetType == typeof(byte[]) ||
				targetType == typeof(decimal) || targetType == typeof(Guid) || targetType == typeof(DateTime) || targetType == typeof(DateTimeOffset);
		}

		private static bool IsTupleType(Type type) =>
			type.IsGenericType && type.FullName.StartsWith("System.ValueTuple`", StringComparison.Ordinal);

		private static IEnumerable<Type> GetTupleElementTypes(Type type)
		{
			var arguments = type.GetGenericArguments();
			for (int i = 0; i < arguments.Length; i++)
			{
				if (i == 7 && IsTupleType(arguments[i]))
				{
					foreach (var rest in GetTupleElementTypes(arguments[i]))
						yield return rest;
				}
				else
				{
					yield return arguments[i];
				}
			}
		}

		private static object CreateTuple(Type type, object[] values)
		{
			var arguments = type.GetGenericArguments();
			if (arguments.Length == 8 && IsTupleType(arguments[7]))
			{
				var rest = CreateTuple(arguments[7], values.Skip(7).ToArray());
				return Activator.CreateInstance(type, values.Take(7).Append(rest).ToArray());
			}
			return Activator.CreateInstance(type, values);
		}
	}
}
