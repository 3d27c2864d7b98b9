// Stands in for Facility.Core's ServiceDataUtility (outside library): equivalence of DTO fields and parsing of query values.
using System.Collections;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Facility.Core
{
	/// <summary>
	/// Equivalence of DTO field values (DTOs, results, JSON, collections, dictionaries, plain values) and parsing of text fields.
	/// </summary>
	public static class ServiceDataUtility
	{
		public static bool AreEquivalentDtos<T>(T first, T second)
			where T : ServiceDto
		{
			return first == null ? second == null : first.IsEquivalentTo(second);
		}

		public static bool AreEquivalentObjects(JToken first, JToken second) => JToken.DeepEquals(first, second);

		public static bool AreEquivalentBytes(byte[] first, byte[] second)
		{
			return first == null ? second == null : second != null && first.SequenceEqual(second);
		}

		public static bool AreEquivalentFieldValues<T>(T first, T second) => AreEquivalentValues(first, second);

		public static bool? TryParseBoolean(string text) => bool.TryParse(text, out var value) ? value : default(bool?);

		public static int? TryParseInt32(string text) =>
			int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : default(int?);

		private static bool AreEquivalentValues(object first, object second)
		{
			if (first == null || second == null)
				return first == null && second == null;
			if (first is ServiceDto firstDto)
				return firstDto.IsEquivalentTo(second as ServiceDto);
			if (first is ServiceResult firstResult)
				return firstResult.IsEquivalentTo(second as ServiceResult);
			if (first is JToken firstToken)
				return second is JToken secondToken && JToken.DeepEquals(firstToken, secondToken);
			if (first is string)
				return first.Equals(second);
			if (first is IDictionary firstDictionary)
			{
				if (!(second is IDictionary secondDictionary) || firstDictionary.Count != secondDictionary.Count)
					return false;
				foreach (DictionaryEntry entry in firstDictionary)
				{
					if (!secondDictionary.Contains(entry.Key) || !AreEquivalentValues(entry.Value, secondDictionary[entry.Key]))
						return false;
				}
				return true;
			}
			if (first is IEnumerable firstItems)
			{
				if (!(second is IEnumerable secondItems))
					return false;
				var firstList = firstItems.Cast<object>().ToList();
				var secondList = secondItems.Cast<object>().ToList();
				return firstList.Count == secondList.Count && firstList.Zip(secondList, AreEquivalentValues).All(x => x);
			}
			return first.Equals(second);
		}
	}
}
