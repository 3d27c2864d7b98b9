// Stands in for Libronix.SearchEngine.Resource (outside library): a segment [Offset, Offset + Length) of a book's text.
using System;

namespace Libronix.SearchEngine.Resource
{
	public readonly struct TextSegment : IEquatable<TextSegment>
	{
		public TextSegment(int offset, int length)
		{
			Offset = offset;
			Length = length;
		}

		public int Offset { get; }

		public int Length { get; }

		/// <summary>
		/// Whether the offset is in the segment (the end is exclusive).
		/// </summary>
		public bool Contains(int offset) => offset >= Offset && offset < Offset + Length;

		public bool Equals(TextSegment other) => Offset == other.Offset && Length == other.Length;

		public override bool Equals(object obj) => obj is TextSegment other && Equals(other);

		public override int GetHashCode() => unchecked(Offset * 397 ^ Length);
	}
}
