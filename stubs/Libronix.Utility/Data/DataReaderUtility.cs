// Stands in for the IDataReader extensions of Libronix.Utility.Data (outside utility library): typed column reads.
using System.Data;

namespace Libronix.Utility.Data
{
	public static class DataReaderUtility
	{
		public static T GetValue<T>(this IDataReader reader, int index) => DataValueConverter.Convert<T>(reader.GetValue(index));

		public static void GetValues<T1, T2>(this IDataReader reader, out T1 value1, out T2 value2)
		{
			value1 = reader.GetValue<T1>(0);
			value2 = reader.GetValue<T2>(1);
		}

		public static void GetValues<T1, T2, T3>(this IDataReader reader, out T1 value1, out T2 value2, out T3 value3)
		{
			reader.GetValues(out value1, out value2);
			value3 = reader.GetValue<T3>(2);
		}

		public static void GetValues<T1, T2, T3, T4>(this IDataReader reader, out T1 value1, out T2 value2, out T3 value3, out T4 value4)
		{
			reader.GetValues(out value1, out value2, out value3);
			value4 = reader.GetValue<T4>(3);
		}

		public static void GetValues<T1, T2, T3, T4, T5>(this IDataReader reader, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5)
		{
			reader.GetValues(out value1, out value2, out value3, out value4);
			value5 = reader.GetValue<T5>(4);
		}

		public static void GetValues<T1, T2, T3, T4, T5, T6>(this IDataReader reader, out T1 value1, out T2 value2, out T3 value3, out T4 value4, out T5 value5, out T6 value6)
		{
			reader.GetValues(out value1, out value2, out value3, out value4, out value5);
			value6 = reader.GetValue<T6>(5);
		}
	}
}
