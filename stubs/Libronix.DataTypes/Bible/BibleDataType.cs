// Stands in for Libronix.DataTypes (outside library): a Bible data type (a version, or the generic Bible).
using System;
using System.Collections.Generic;
using System.Linq;
using Libronix.Globalization;

namespace Libronix.DataTypes.Bible
{
	/// <summary>
	/// A Bible data type. Every Bible data type of this stand-in shares one versification, so
	/// conversion between them keeps book, chapter and verse.
	/// </summary>
	public sealed class BibleDataType : DataType, IRangedDataType
	{
		internal BibleDataType(string name, string uriAlias, string title, string abbreviatedTitle, bool isGeneric = false)
			: base(name, uriAlias)
		{
			Title = title;
			AbbreviatedTitle = abbreviatedTitle;
			m_isGeneric = isGeneric;
		}

		public override bool CanParse => true;

		public override bool IsGeneric => m_isGeneric;

		public override bool IsVersified => !m_isGeneric;

		/// <summary>
		/// Genesis.
		/// </summary>
		public BibleReference FirstBook => BibleReference.CreateBook(this, 1);

		/// <summary>
		/// Revelation.
		/// </summary>
		public BibleReference LastBook => BibleReference.CreateBook(this, BibleBook.All.Count);

		public override DataTypeFormatInfo GetFormatInfo(Culture culture) => new BibleFormatInfo(this, culture);

		public override bool CanConvertReferencesTo(DataType dataType) => dataType is BibleDataType;

		public override IEnumerable<DataTypeReference> ConvertReferencesTo(DataType dataType, IEnumerable<DataTypeReference> references)
		{
			if (!(dataType is BibleDataType bibleDataType))
				throw new ArgumentException("Bible references convert only to Bible data types.", nameof(dataType));
			return references.Cast<BibleReference>().Select(x => x.WithDataType(bibleDataType)).ToList();
		}

		/// <summary>
		/// Joins each reference with the one before it when they overlap or touch, so
		/// "Genesis 1:1-3; 1:4" becomes "Genesis 1:1-4". The order is kept.
		/// </summary>
		public override IEnumerable<DataTypeReference> MergeReferences(IEnumerable<DataTypeReference> references)
		{
			var merged = new List<BibleReference>();
			foreach (var reference in references.Cast<BibleReference>())
			{
				var last = merged.Count == 0 ? null : merged[merged.Count - 1];
				if (last is not null && reference.FirstIndex <= last.LastIndex + 1 && last.FirstIndex <= reference.LastIndex + 1)
				{
					var start = reference.FirstIndex < last.FirstIndex ? reference.StartPoint : last.StartPoint;
					var end = reference.LastIndex > last.LastIndex ? reference.EndPoint : last.EndPoint;
					merged[merged.Count - 1] = CreateRange(start, end) ?? last;
				}
				else
				{
					merged.Add(reference);
				}
			}
			return merged;
		}

		/// <summary>
		/// The range from the start of <paramref name="start"/> to the end of <paramref name="end"/>.
		/// </summary>
		public BibleReference CreateReferenceRange(BibleReference start, BibleReference end)
		{
			if (start is null || end is null)
				throw new ArgumentNullException(start is null ? nameof(start) : nameof(end));
			if (start.DataType != this || end.DataType != this)
				throw new ArgumentException("Both ends of a range must be references of " + Name + ".");
			return CreateRange(start.StartPoint, end.EndPoint) ?? throw new ArgumentException("The end of the range (" + end + ") comes before its start (" + start + ").");
		}

		DataTypeReference IRangedDataType.CreateReferenceRange(DataTypeReference start, DataTypeReference end) =>
			CreateReferenceRange(start as BibleReference ?? throw new ArgumentException("Not a Bible reference.", nameof(start)),
				end as BibleReference ?? throw new ArgumentException("Not a Bible reference.", nameof(end)));

		protected internal override DataTypeReference? TryLoadReference(string body)
		{
			var ends = body.Split('-');
			if (ends.Length > 2)
				return null;
			var start = BibleReferencePoint.TryLoad(this, ends[0]);
			var end = ends.Length == 2 ? BibleReferencePoint.TryLoad(this, ends[1]) : start;
			return start is null || end is null ? null : CreateRange(start, end);
		}

		internal string Title { get; }

		internal string AbbreviatedTitle { get; }

		/// <summary>
		/// The range between two points; null when the end comes before the start. A range that
		/// one end covers whole is that end alone.
		/// </summary>
		internal BibleReference? CreateRange(BibleReferencePoint start, BibleReferencePoint end)
		{
			if (start.FirstIndex > end.FirstIndex || start.LastIndex > end.LastIndex)
				return null;
			if (start.LastIndex == end.LastIndex)
				return new BibleReference(this, start, start);
			if (start.FirstIndex == end.FirstIndex)
				return new BibleReference(this, end, end);
			return new BibleReference(this, start, end);
		}

		private readonly bool m_isGeneric;
	}
}
