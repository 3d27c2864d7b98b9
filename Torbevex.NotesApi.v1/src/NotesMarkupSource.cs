using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NotesMarkupSourceJsonConverter))]
	public struct NotesMarkupSource : IEquatable<NotesMarkupSource>
	{
		public NotesMarkupSource(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";
		public bool Equals(NotesMarkupSource other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		public override bool Equals(object obj) => obj is NotesMarkupSource && Equals((NotesMarkupSource) obj);
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NotesMarkupSource left, NotesMarkupSource right) => left.Equals(right);
		public static bool operator !=(NotesMarkupSource left, NotesMarkupSource right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NotesMarkupSource> GetValues() => s_values;

		public static readonly NotesMarkupSource TextRange = new NotesMarkupSource("textRange");
		public static readonly NotesMarkupSource Reference = new NotesMarkupSource("reference");
		public static readonly NotesMarkupSource Headword = new NotesMarkupSource("headword");
		public static readonly NotesMarkupSource Corresponding = new NotesMarkupSource("corresponding");

		private static readonly ReadOnlyCollection<NotesMarkupSource> s_values = new ReadOnlyCollection<NotesMarkupSource>(new[] { TextRange, Reference, Headword, Corresponding });

		public sealed class NotesMarkupSourceJsonConverter : ServiceEnumJsonConverter<NotesMarkupSource>
		{
			protected override NotesMarkupSource CreateCore(string value)
			{
				return new NotesMarkupSource(value);
			}
		}

		private readonly string m_value;
	}
}
