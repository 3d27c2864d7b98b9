// Stands in for Libronix.DataTypes (outside library): a kind of reference (a Bible version and the like).
using System;
using System.Collections.Generic;
using System.Linq;
using Libronix.Globalization;

namespace Libronix.DataTypes
{
	/// <summary>
	/// A data type. Each data type is one object, held by <see cref="DataTypeManager"/>, so data
	/// types compare by identity.
	/// </summary>
	public abstract class DataType
	{
		protected DataType(string name, string uriAlias)
		{
			Name = name;
			UriAlias = uriAlias;
		}

		public string Name { get; }

		public string UriAlias { get; }

		public virtual bool CanParse => false;

		public virtual bool IsGeneric => false;

		public virtual bool IsHidden => false;

		public virtual bool IsVersified => false;

		public abstract DataTypeFormatInfo GetFormatInfo(Culture culture);

		public virtual bool CanConvertReferencesTo(DataType dataType) => false;

		/// <summary>
		/// Converts references of this data type to <paramref name="dataType"/>; callers check
		/// <see cref="CanConvertReferencesTo"/> first.
		/// </summary>
		public virtual IEnumerable<DataTypeReference> ConvertReferencesTo(DataType dataType, IEnumerable<DataTypeReference> references) =>
			throw new InvalidOperationException("Cannot convert references of " + Name + " to " + dataType.Name + ".");

		/// <summary>
		/// Orders references by their sort keys.
		/// </summary>
		public virtual IEnumerable<DataTypeReference> SortReferences(IEnumerable<DataTypeReference> references) =>
			references.OrderBy(x => x.GetSortKey(), SortKeyComparer.Instance).ToList();

		/// <summary>
		/// Joins neighbouring references that overlap or touch; data types without spans keep the
		/// list as it is.
		/// </summary>
		public virtual IEnumerable<DataTypeReference> MergeReferences(IEnumerable<DataTypeReference> references) => references.ToList();

		/// <summary>
		/// Loads a reference from the part of a raw string after "name.", or null.
		/// </summary>
		protected internal abstract DataTypeReference? TryLoadReference(string body);

		public override string ToString() => Name;

		internal sealed class SortKeyComparer : IComparer<byte[]>
		{
			public static readonly SortKeyComparer Instance = new();

			public int Compare(byte[]? x, byte[]? y)
			{
				x ??= Array.Empty<byte>();
				y ??= Array.Empty<byte>();
				for (int index = 0; index < x.Length && index < y.Length; index++)
				{
					if (x[index] != y[index])
						return x[index].CompareTo(y[index]);
				}
				return x.Length.CompareTo(y.Length);
			}
		}
	}
}
