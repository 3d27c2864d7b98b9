// Stands in for Libronix.SearchEngine.Resource (outside library): the SQLite schema of a book's milestone index, which
// the book-file engine (stubs/NativeEngine) writes and TextSegmentIndexManager reads.
//
//   Info(Key TEXT PRIMARY KEY, Value TEXT)      the row Key = 'SchemaVersion' holds SchemaVersion below
//   Indexes(IndexId INTEGER PRIMARY KEY, Kind TEXT NOT NULL, Name TEXT NOT NULL)
//       Kind 'reference': Name is the data type of the references (e.g. a Bible);
//       Kind 'headword': Name is the language of the headwords
//   Segments(IndexId INTEGER NOT NULL, Offset INTEGER NOT NULL, Length INTEGER NOT NULL, Value TEXT NOT NULL)
//       a text segment [Offset, Offset + Length) of the book (absolute character offsets) and one saved reference or
//       headword of it; a segment with several values has several rows
namespace Libronix.SearchEngine.Resource
{
	public static class MilestoneIndexSchema
	{
		public const string SchemaVersion = "2009-10-08T00:00:00Z";

		public const string ReferenceKind = "reference";

		public const string HeadwordKind = "headword";

		public const string CreateSql =
			"CREATE TABLE Info (Key TEXT PRIMARY KEY, Value TEXT);" +
			"CREATE TABLE Indexes (IndexId INTEGER PRIMARY KEY, Kind TEXT NOT NULL, Name TEXT NOT NULL);" +
			"CREATE TABLE Segments (IndexId INTEGER NOT NULL, Offset INTEGER NOT NULL, Length INTEGER NOT NULL, Value TEXT NOT NULL);" +
			"CREATE INDEX SegmentsByOffset ON Segments (IndexId, Offset);";
	}
}
