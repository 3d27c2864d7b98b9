// Stands in for Libronix.DigitalLibrary (outside library): small types named in the resource classes' signatures.
using System;

namespace Libronix.DigitalLibrary
{
	/// <summary>
	/// The direction of a search in a book.
	/// </summary>
	public enum TextDirection
	{
		Forward,
		Backward,
	}

	/// <summary>
	/// Which milestone a lookup falls back to when no milestone contains the offset.
	/// </summary>
	[Flags]
	public enum ResourceMilestoneFallback
	{
		None = 0,
		CurrentOrBefore = 1,
		CurrentOrAfter = 2,
	}

	/// <summary>
	/// The kind of a milestone: a reference (e.g. a Bible verse) or a headword (e.g. a dictionary entry).
	/// </summary>
	public enum ResourceMilestoneKind
	{
		Headword,
		Reference,
	}

	/// <summary>
	/// A book's library catalog record (the book-file engine has none).
	/// </summary>
	public sealed class LibraryCatalogSubmitRecordInfo
	{
	}

	/// <summary>
	/// A book's copy restrictions (the book-file engine has none).
	/// </summary>
	public sealed class DrmRestrictions
	{
	}

	/// <summary>
	/// One revision of a resource manager's list of books.
	/// </summary>
	public sealed class ResourceManagerRevision
	{
	}
}
