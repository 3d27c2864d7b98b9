using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Pbb
{
	/// <summary>
	/// Bible and book metadata.
	/// </summary>
	public sealed class BookMetadata : IHasEquivalence<BookMetadata>
	{
		/// <summary>
		/// Parameterless constructor for JSON deserialization.
		/// </summary>
		public BookMetadata() { }

		/// <summary>
		/// The "abbreviatedTitles" property is a list of abbreviations for the book.
		/// </summary>
		[JsonProperty("abbreviatedTitles", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> AbbreviatedTitles { get; set; }

		/// <summary>
		/// The "alternateTitles" property may be populated with common names or abbreviations for Bible books.
		/// </summary>
		[JsonProperty("alternateTitles", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> AlternateTitles  { get; set; }

		/// <summary>
		/// The "publisher" is a string of text intended to denote the publisher of the book.
		/// </summary>
		[JsonProperty("publisher", NullValueHandling = NullValueHandling.Ignore)]
		public string Publisher { get; set; }

		/// <summary>
		/// The "publicationDates" property is a list of dates the metadata believes the resource was published/printed/first edited.
		/// </summary>
		[JsonProperty("publicationDates", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> PublicationDates { get; set; }

		/// <summary>
		/// The "subjectHeadings" property is a list of subject headings that are associated with this resource.
		/// </summary>
		[JsonProperty("subjectHeadings", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<string> SubjectHeadings { get; set; }

		/// <summary>
		/// The "seriesTitle" property is a name of the series, if any, to which this resource belongs.
		/// </summary>
		[JsonProperty("seriesTitle", NullValueHandling = NullValueHandling.Ignore)]
		public string SeriesTitle { get; set; }

		/// <summary>
		/// Lists are compared element by element through EnumerableUtility. Strings are compared by
		/// ordinal value.
		/// </summary>
		public bool IsEquivalentTo(BookMetadata other)
		{
			return other != null
				&& EnumerableUtility.AreEqual(this.AbbreviatedTitles, other.AbbreviatedTitles)
				&& EnumerableUtility.AreEqual(this.AlternateTitles, other.AlternateTitles)
				&& this.Publisher == other.Publisher
				&& EnumerableUtility.AreEqual(this.PublicationDates, other.PublicationDates)
				&& EnumerableUtility.AreEqual(this.SubjectHeadings, other.SubjectHeadings)
				&& this.SeriesTitle == other.SeriesTitle;
		}

		public BookMetadata Clone()
		{
			return new BookMetadata(this);
		}

		/// <summary>
		/// Each collection is copied into a new list, so the clone does not share the source's
		/// backing lists. A null collection stays null.
		/// </summary>
		private BookMetadata(BookMetadata source)
		{
			this.AbbreviatedTitles = source.AbbreviatedTitles.IfNotNull(x => x.ToList().AsReadOnly());
			this.AlternateTitles = source.AlternateTitles.IfNotNull(x => x.ToList().AsReadOnly());
			this.Publisher = source.Publisher;
			this.PublicationDates = source.PublicationDates.IfNotNull(x => x.ToList().AsReadOnly());
			this.SubjectHeadings = source.SubjectHeadings.IfNotNull(x => x.ToList().AsReadOnly());
			this.SeriesTitle = source.SeriesTitle;
		}
	}
}
