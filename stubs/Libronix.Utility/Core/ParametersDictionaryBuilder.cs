// Stands in for Libronix.Utility.ParametersDictionaryBuilder (outside utility library): builds a ParametersDictionary.
using System.Collections;
using System.Collections.Generic;

namespace Libronix.Utility
{
	/// <summary>
	/// Collects parameters in order; setting a key again replaces its value, and a null value removes it.
	/// </summary>
	public sealed class ParametersDictionaryBuilder : IEnumerable<KeyValuePair<string, string>>
	{
		public string this[string key]
		{
			get
			{
				int index = ParametersDictionary.IndexOf(m_pairs, key);
				return index == -1 ? null : m_pairs[index].Value;
			}
			set => ParametersDictionary.SetPair(m_pairs, key, value);
		}

		public void Add(string key, string value) => ParametersDictionary.SetPair(m_pairs, key, value);

		public ParametersDictionary ToParametersDictionary() => new ParametersDictionary(new List<KeyValuePair<string, string>>(m_pairs));

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_pairs.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		readonly List<KeyValuePair<string, string>> m_pairs = new List<KeyValuePair<string, string>>();
	}
}
