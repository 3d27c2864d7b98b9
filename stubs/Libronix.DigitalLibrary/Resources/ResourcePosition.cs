// Stands in for Libronix.DigitalLibrary (outside library): the base class of a position in a book.
using System;

namespace Libronix.DigitalLibrary
{
	public abstract class ResourcePosition : IEquatable<ResourcePosition>, IComparable<ResourcePosition>
	{
		protected ResourcePosition(Resource resource)
		{
			Resource = resource ?? throw new ArgumentNullException(nameof(resource));
		}

		public Resource Resource { get; }

		/// <summary>
		/// The empty text range at this position.
		/// </summary>
		public abstract ResourceTextRange TextRange { get; }

		public abstract int? IndexedOffset { get; }

		public abstract bool Equals(ResourcePosition other);

		public abstract int CompareTo(ResourcePosition other);

		public abstract string SaveToString();
	}
}
