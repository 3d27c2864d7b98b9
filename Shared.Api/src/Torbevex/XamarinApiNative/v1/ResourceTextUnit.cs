using System;

namespace Torbevex.XamarinApiNative.v1
{
	// What unit of text to use for the text ranges returned by the slug block enumerator.
	[System.CodeDom.Compiler.GeneratedCodeAttribute("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(ResourceTextUnit.ResourceTextUnitJsonConverter))]
	public struct ResourceTextUnit : System.IEquatable<ResourceTextUnit>
	{/// <summary>
		/// Initializes an instance of the <see cref = "ResourceTextUnit"/> struct.
		/// </summary>
		/// <param name="value">The constant value.</param>
		public ResourceTextUnit(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Returns the string value of this instance.
		/// </summary>
		/// <returns>The string value.</returns>
		public override string ToString()
		{
			return m_value ?? "";
		}

		/// <summary>
		/// Returns <c>true</c> if this value is equal to the other value.
		/// </summary>
		/// <param name="other">The other value.</param>
		/// <returns>
		/// <c>true</c> if equal; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(ResourceTextUnit other)
		{
			return System.StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns <c>true</c> if this value is equal to the other object.
		/// </summary>
		/// <param name="obj">The other object.</param>
		/// <returns>
		/// <c>true</c> if equal; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return obj is ResourceTextUnit && Equals((ResourceTextUnit) obj);
		}

		/// <summary>
		/// Returns the hash code for this value.
		/// </summary>
		/// <returns>
		/// The hash code.
		/// </returns>
		public override int GetHashCode()
		{
			return System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns <c>true</c> if the left value is equal to the right value.
		/// </summary>
		/// <param name="left">The left value.</param>
		/// <param name="right">The right value.</param>
		/// <returns>
		/// <c>true</c> if the left value is equal to the right value; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator ==(ResourceTextUnit left, ResourceTextUnit right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Returns <c>true</c> if the left value is not equal to the right value.
		/// </summary>
		/// <param name="left">The left value.</param>
		/// <param name="right">The right value.</param>
		/// <returns>
		/// <c>true</c> if the left value is not equal to the right value; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator !=(ResourceTextUnit left, ResourceTextUnit right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Returns <c>true</c> if this instance is one of the defined values.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this is one of the defined values; otherwise, <c>false</c>.
		/// </returns>
		public bool IsDefined()
		{
			return s_values.Contains(this);
		}

		/// <summary>
		/// Gets the defined values.
		/// </summary>
		/// <returns>
		/// The defined values.
		/// </returns>
		public static global::System.Collections.Generic.IReadOnlyList<ResourceTextUnit> GetValues()
		{
			return s_values;
		}

		/// <summary>
		/// Character
		/// </summary>
		public static readonly ResourceTextUnit Character = new ResourceTextUnit("character");

		/// <summary>
		/// Word
		/// </summary>
		public static readonly ResourceTextUnit Word = new ResourceTextUnit("word");

		/// <summary>
		/// Block
		/// </summary>
		public static readonly ResourceTextUnit Block = new ResourceTextUnit("block");

		/// <summary>
		/// The resource text unit JSON converter implementation.
		/// </summary>
		public sealed class ResourceTextUnitJsonConverter : Facility.Core.ServiceEnumJsonConverter<ResourceTextUnit>
		{
			/// <summary>
			/// Creates the specified value.
			/// </summary>
			/// <param name="value">The constant value.</param>
			/// <returns>The value.</returns>
			protected override ResourceTextUnit CreateCore(string value)
			{
				return new ResourceTextUnit(value);
			}
		}

		readonly string m_value;
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<ResourceTextUnit> s_values
			= new global::System.Collections.ObjectModel.ReadOnlyCollection<ResourceTextUnit>(
				new global::System.Collections.Generic.List<ResourceTextUnit> {
					Character,
					Word,
					Block,
				});
	}
}
