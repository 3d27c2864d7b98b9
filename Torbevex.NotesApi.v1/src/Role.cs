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
	[JsonConverter(typeof(RoleJsonConverter))]
	public struct Role : IEquatable<Role>
	{
		public Role(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";
		public bool Equals(Role other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		public override bool Equals(object obj) => obj is Role && Equals((Role) obj);
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(Role left, Role right) => left.Equals(right);
		public static bool operator !=(Role left, Role right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<Role> GetValues() => s_values;

		public static readonly Role None = new Role("none");
		public static readonly Role Owner = new Role("owner");
		public static readonly Role Editor = new Role("editor");
		public static readonly Role Viewer = new Role("viewer");

		private static readonly ReadOnlyCollection<Role> s_values = new ReadOnlyCollection<Role>(new[] { None, Owner, Editor, Viewer });

		public sealed class RoleJsonConverter : ServiceEnumJsonConverter<Role>
		{
			protected override Role CreateCore(string value)
			{
				return new Role(value);
			}
		}

		private readonly string m_value;
	}
}
