// Stands in for Libronix.DigitalLibrary (outside library): the base class of a book (resource). A derived class reads
// the book; the public members check their arguments and forward to the protected *Core members.
using System;

namespace Libronix.DigitalLibrary
{
	public abstract class Resource
	{
		public abstract string ResourceId { get; }

		public abstract string Version { get; }

		public virtual bool SupportsTextRanges => false;

		/// <summary>
		/// Whether positions saved against another version of the book can be mapped to this one.
		/// </summary>
		public bool CanCreateFromVersioned => CanCreateFromVersionedCore();

		/// <summary>
		/// A text range at an indexed (absolute) offset of the current version, or null when the offset is not in the book.
		/// </summary>
		public ResourceTextRange CreateTextRangeFromIndexedOffset(int offset, int length)
		{
			if (offset < 0 || length < 0)
				return null;
			return CreateTextRangeFromIndexedOffsetCore(offset, length);
		}

		/// <summary>
		/// A text range at an indexed offset of the given version: the current version needs no mapping; another
		/// version is mapped when the book can, else the result is null.
		/// </summary>
		public ResourceTextRange TryCreateTextRangeFromVersionedIndexedOffset(string resourceVersion, int offset, int length)
		{
			if (resourceVersion == Version)
				return CreateTextRangeFromIndexedOffset(offset, length);
			if (offset < 0 || length < 0 || !CanCreateFromVersioned)
				return null;
			return TryCreateTextRangeFromVersionedIndexedOffsetCore(resourceVersion, offset, length);
		}

		/// <summary>
		/// Loads a saved position; throws <see cref="FormatException"/> when it can't be loaded.
		/// </summary>
		public ResourcePosition LoadPosition(string saved)
		{
			if (saved == null)
				throw new ArgumentNullException(nameof(saved));
			return LoadPositionCore(saved) ?? throw new FormatException("Unable to load position: " + saved);
		}

		/// <summary>
		/// Loads a saved text range; throws <see cref="FormatException"/> when it can't be loaded.
		/// </summary>
		public ResourceTextRange LoadTextRange(string saved)
		{
			if (saved == null)
				throw new ArgumentNullException(nameof(saved));
			if (!SupportsTextRanges)
				throw new NotSupportedException(ResourceId + " has no text ranges.");
			return LoadTextRangeCore(saved) ?? throw new FormatException("Unable to load text range: " + saved);
		}

		/// <summary>
		/// Whether the book is audio or video rather than text. Books read through the book-file engine are text; a
		/// media book overrides <see cref="GetIsMediaResourceCore"/>.
		/// </summary>
		public bool GetIsMediaResource() => GetIsMediaResourceCore();

		protected virtual bool GetIsMediaResourceCore() => false;

		protected abstract LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore();

		protected abstract DrmRestrictions GetRestrictionsCore();

		protected abstract ResourcePosition CreatePositionFromIndexedOffsetCore(int nOffset);

		protected abstract ResourceTextRange CreateTextRangeFromIndexedOffsetCore(int nOffset, int nLength);

		protected abstract bool CanCreateFromVersionedCore();

		protected abstract ResourcePosition TryCreatePositionFromVersionedIndexedOffsetCore(string resourceVersion, int offset);

		protected abstract ResourceTextRange TryCreateTextRangeFromVersionedIndexedOffsetCore(string resourceVersion, int offset, int length);

		protected abstract ResourcePosition LoadPositionCore(string saved);

		protected abstract ResourceTextRange LoadTextRangeCore(string saved);
	}
}
