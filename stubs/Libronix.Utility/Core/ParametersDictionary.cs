// Stands in for Libronix.Utility.ParametersDictionary (outside utility library): an ordered string dictionary saved as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Libronix.Utility
{
	/// <summary>
	/// An immutable, ordered set of string parameters. Its text form is "key=value|key=value", where '\', '|' and
	/// '=' inside keys and values are escaped with '\' (so a dictionary can be the value of another). Null values
	/// are left out.
	/// </summary>
	public sealed class ParametersDictionary : IEnumerable<KeyValuePair<string, string>>
	{
		public ParametersDictionary(string text)
		{
			m_pairs = Parse(text ?? throw new ArgumentNullException(nameof(text)));
		}

		public ParametersDictionary(params string[] keysAndValues)
		{
			m_pairs = new List<KeyValuePair<string, string>>();
			SetPairs(m_pairs, keysAndValues);
		}

		internal ParametersDictionary(List<KeyValuePair<string, string>> pairs)
		{
			m_pairs = pairs;
		}

		public int Count => m_pairs.Count;

		public string this[string key] => TryGetValue(key, out var value) ? value : throw new KeyNotFoundException(key);

		public bool ContainsKey(string key) => IndexOf(m_pairs, key) != -1;

		public bool TryGetValue(string key, out string value)
		{
			int index = IndexOf(m_pairs, key);
			value = index == -1 ? null : m_pairs[index].Value;
			return index != -1;
		}

		public string GetValueOrDefault(string key) => TryGetValue(key, out var value) ? value : null;

		/// <summary>
		/// Gets and converts a value; false when the key is missing or the conversion throws a format error.
		/// </summary>
		public bool TryGetValueWithConversion<T>(string key, out T value, Func<string, T> convert)
		{
			value = default;
			if (!TryGetValue(key, out var text))
				return false;
			try
			{
				value = convert(text);
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (OverflowException)
			{
				return false;
			}
		}

		/// <summary>
		/// A copy with the given keys set to the given values (a null value removes the key).
		/// </summary>
		public ParametersDictionary Replace(params string[] keysAndValues)
		{
			var pairs = new List<KeyValuePair<string, string>>(m_pairs);
			SetPairs(pairs, keysAndValues);
			return new ParametersDictionary(pairs);
		}

		public ParametersDictionary Replace(ParametersDictionaryBuilder builder)
		{
			var pairs = new List<KeyValuePair<string, string>>(m_pairs);
			foreach (var pair in builder)
				SetPair(pairs, pair.Key, pair.Value);
			return new ParametersDictionary(pairs);
		}

		public override string ToString()
		{
			var text = new StringBuilder();
			foreach (var pair in m_pairs)
			{
				if (text.Length != 0)
					text.Append('|');
				Escape(text, pair.Key);
				text.Append('=');
				Escape(text, pair.Value);
			}
			return text.ToString();
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_pairs.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		internal static int IndexOf(List<KeyValuePair<string, string>> pairs, string key) => pairs.FindIndex(x => x.Key == key);

		internal static void SetPair(List<KeyValuePair<string, string>> pairs, string key, string value)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));
			int index = IndexOf(pairs, key);
			if (value == null)
			{
				if (index != -1)
					pairs.RemoveAt(index);
			}
			else if (index == -1)
			{
				pairs.Add(new KeyValuePair<string, string>(key, value));
			}
			else
			{
				pairs[index] = new KeyValuePair<string, string>(key, value);
			}
		}

		static void SetPairs(List<KeyValuePair<string, string>> pairs, string[] keysAndValues)
		{
			if (keysAndValues.Length % 2 != 0)
				throw new ArgumentException("Keys and values must come in pairs.", nameof(keysAndValues));
			for (int index = 0; index < keysAndValues.Length; index += 2)
				SetPair(pairs, keysAndValues[index], keysAndValues[index + 1]);
		}

		static void Escape(StringBuilder text, string value)
		{
			foreach (char ch in value)
			{
				if (ch == '\\' || ch == '|' || ch == '=')
					text.Append('\\');
				text.Append(ch);
			}
		}

		static List<KeyValuePair<string, string>> Parse(string text)
		{
			var pairs = new List<KeyValuePair<string, string>>();
			if (text.Length == 0)
				return pairs;

			var current = new StringBuilder();
			string key = null;
			for (int index = 0; index < text.Length; index++)
			{
				char ch = text[index];
				if (ch == '\\' && index + 1 < text.Length)
				{
					current.Append(text[++index]);
				}
				else if (ch == '=' && key == null)
				{
					key = current.ToString();
					current.Clear();
				}
				else if (ch == '|')
				{
					AddParsed(pairs, key, current.ToString(), text);
					key = null;
					current.Clear();
				}
				else
				{
					current.Append(ch);
				}
			}
			AddParsed(pairs, key, current.ToString(), text);
			return pairs;
		}

		static void AddParsed(List<KeyValuePair<string, string>> pairs, string key, string value, string text)
		{
			if (key == null)
				throw new FormatException("Invalid parameters: " + text);
			SetPair(pairs, key, value);
		}

		readonly List<KeyValuePair<string, string>> m_pairs;
	}
}
