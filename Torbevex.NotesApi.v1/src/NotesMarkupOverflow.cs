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
	[JsonConverter(typeof(NotesMarkupOverflowJsonConverter))]
	public struct NotesMarkupOverflow : IEquatable<NotesMarkupOverflow>
	{
		public NotesMarkupOverflow(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";
		public bool Equals(NotesMarkupOverflow other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		public override bool Equals(object obj) => obj is NotesMarkupOverflow && Equals((NotesMarkupOverflow) obj);
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NotesMarkupOverflow left, NotesMarkupOverflow right) => left.Equals(right);
		public static bool operator !=(NotesMarkupOverflow left, NotesMarkupOverflow right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NotesMarkupOverflow> GetValues() => s_values;

		public static readonly NotesMarkupOverflow None = new NotesMarkupOverflow("none");
		public static readonly NotesMarkupOverflow Start = new NotesMarkupOverflow("start");
		public static readonly NotesMarkupOverflow End = new NotesMarkupOverflow("end");
		public static readonly NotesMarkupOverflow Both = new NotesMarkupOverflow("both");

		private static readonly ReadOnlyCollection<NotesMarkupOverflow> s_values = new ReadOnlyCollection<NotesMarkupOverflow>(new[] { None, Start, End, Both });

		public sealed class NotesMarkupOverflowJsonConverter : ServiceEnumJsonConverter<NotesMarkupOverflow>
		{
			protected override NotesMarkupOverflow CreateCore(string value)
			{
				return new NotesMarkupOverflow(value);
			}
		}

		private readonly string m_value;
	}
}
