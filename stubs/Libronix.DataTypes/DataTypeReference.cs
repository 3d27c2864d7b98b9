// Stands in for Libronix.DataTypes (outside library): a reference of some data type.
using System;
using Libronix.DataTypes.Core;

namespace Libronix.DataTypes
{
	/// <summary>
	/// A reference in a data type. References compare by value: two references are equal when
	/// they have one data type and one raw string.
	/// </summary>
	public abstract class DataTypeReference : IEquatable<DataTypeReference>
	{
		protected DataTypeReference(DataType dataType)
		{
			DataType = dataType;
		}

		public DataType DataType { get; }

		public virtual bool IsRange => false;

		/// <summary>
		/// The raw form, "name.body", that <see cref="DataTypeUtility.TryLoadReference"/> loads.
		/// </summary>
		public string SaveToString() => DataType.Name + "." + SaveBody();

		public abstract byte[] GetSortKey();

		public abstract byte[] GetStartSortKey();

		public abstract byte[] GetPastEndSortKey();

		/// <summary>
		/// The smallest larger reference that contains this one, or null.
		/// </summary>
		public virtual DataTypeReference? GetNarrowSuperset() => null;

		public virtual void SplitRange(out DataTypeReference start, out DataTypeReference end)
		{
			start = this;
			end = this;
		}

		public abstract bool Intersects(DataTypeReference other);

		public abstract ReferenceRangeComparison CompareToRange(DataTypeReference other);

		/// <summary>
		/// True when the references overlap and one lies wholly within the other.
		/// </summary>
		protected internal virtual bool NarrowlyIntersects(DataTypeReference other)
		{
			var comparison = CompareToRange(other);
			return comparison.IsSubset || comparison.IsSuperset;
		}

		/// <summary>
		/// The raw form without the data type name.
		/// </summary>
		protected internal abstract string SaveBody();

		public bool Equals(DataTypeReference? other) => other is not null && other.DataType == DataType && other.SaveBody() == SaveBody();

		public override bool Equals(object? obj) => Equals(obj as DataTypeReference);

		public override int GetHashCode() => StringComparer.Ordinal.GetHashCode(SaveToString());

		public override string ToString() => SaveToString();

		public static bool operator ==(DataTypeReference? left, DataTypeReference? right) => left is null ? right is null : left.Equals(right);

		public static bool operator !=(DataTypeReference? left, DataTypeReference? right) => !(left == right);
	}
}
