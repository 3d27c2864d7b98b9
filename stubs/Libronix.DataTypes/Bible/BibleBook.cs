// Stands in for Libronix.DataTypes (outside library): the books of the Bible with their English names
// and the verse count of each chapter, in one (English) versification, shipped as data.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Libronix.DataTypes.Bible
{
	/// <summary>
	/// A book of the Bible: its canonical number (1 Genesis to 66 Revelation), English names and
	/// verse counts.
	/// </summary>
	public sealed class BibleBook
	{
		private BibleBook(int canonicalNumber, string name, string mediumName, string shortName, string otherNames, string verseCounts)
		{
			CanonicalNumber = canonicalNumber;
			Name = name;
			MediumName = mediumName;
			ShortName = shortName;
			OtherNames = otherNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().AsReadOnly();
			m_verseCounts = verseCounts.Split(' ').Select(int.Parse).ToArray();
		}

		public int CanonicalNumber { get; }

		public string Name { get; }

		public string MediumName { get; }

		public string ShortName { get; }

		public int ChapterCount => m_verseCounts.Length;

		/// <summary>
		/// The number of verses in a chapter (1-based); 0 for a chapter the book lacks.
		/// </summary>
		public int GetVerseCount(int chapter) => chapter >= 1 && chapter <= m_verseCounts.Length ? m_verseCounts[chapter - 1] : 0;

		public override string ToString() => Name;

		/// <summary>
		/// The books in canonical order.
		/// </summary>
		public static ReadOnlyCollection<BibleBook> All { get; } = new[]
		{
			new BibleBook(1, "Genesis", "Gen", "Ge", "Gn", "31 25 24 26 32 22 24 22 29 32 32 20 18 24 21 16 27 33 38 18 34 24 20 67 34 35 46 22 35 43 55 32 20 31 29 43 36 30 23 23 57 38 34 34 28 34 31 22 33 26"),
			new BibleBook(2, "Exodus", "Exod", "Ex", "Exo", "22 25 22 31 23 30 25 32 35 29 10 51 22 31 27 36 16 27 25 26 36 31 33 18 40 37 21 43 46 38 18 35 23 35 35 38 29 31 43 38"),
			new BibleBook(3, "Leviticus", "Lev", "Le", "Lv", "17 16 17 35 19 30 38 36 24 20 47 8 59 57 33 34 16 30 37 27 24 33 44 23 55 46 34"),
			new BibleBook(4, "Numbers", "Num", "Nu", "Nm,Nb", "54 34 51 49 31 27 89 26 23 36 35 16 33 45 41 50 13 32 22 29 35 41 30 25 18 65 23 31 40 16 54 42 56 29 34 13"),
			new BibleBook(5, "Deuteronomy", "Deut", "Dt", "Deu", "46 37 29 49 33 25 26 20 29 22 32 32 18 29 23 22 20 22 21 20 23 30 25 22 19 19 26 68 29 20 30 52 29 12"),
			new BibleBook(6, "Joshua", "Josh", "Jos", "Jsh", "18 24 17 24 15 27 26 35 27 43 23 24 33 15 63 10 18 28 51 9 45 34 16 33"),
			new BibleBook(7, "Judges", "Judg", "Jdg", "Jgs,Jdgs", "36 23 31 24 31 40 25 35 57 18 40 15 25 20 20 31 13 31 30 48 25"),
			new BibleBook(8, "Ruth", "Ruth", "Ru", "Rth", "22 23 18 22"),
			new BibleBook(9, "1 Samuel", "1 Sam", "1Sa", "1 Sm", "28 36 21 22 12 21 17 22 27 27 15 25 23 52 35 23 58 30 24 42 15 23 29 22 44 25 12 25 11 31 13"),
			new BibleBook(10, "2 Samuel", "2 Sam", "2Sa", "2 Sm", "27 32 39 12 25 23 29 18 13 19 27 31 39 33 37 23 29 33 43 26 22 51 39 25"),
			new BibleBook(11, "1 Kings", "1 Kgs", "1Ki", "1 Kin", "53 46 28 34 18 38 51 66 28 29 43 33 34 31 34 34 24 46 21 43 29 53"),
			new BibleBook(12, "2 Kings", "2 Kgs", "2Ki", "2 Kin", "18 25 27 44 27 33 20 29 37 36 21 21 25 29 38 20 41 37 37 21 26 20 37 20 30"),
			new BibleBook(13, "1 Chronicles", "1 Chr", "1Ch", "1 Chron", "54 55 24 43 26 81 40 40 44 14 47 40 14 17 29 43 27 17 19 8 30 19 32 31 31 32 34 21 30"),
			new BibleBook(14, "2 Chronicles", "2 Chr", "2Ch", "2 Chron", "17 18 17 22 14 42 22 18 31 19 23 16 22 15 19 14 19 34 11 37 20 12 21 27 28 23 9 27 36 27 21 33 25 33 27 23"),
			new BibleBook(15, "Ezra", "Ezra", "Ezr", "", "11 70 13 24 17 22 28 36 15 44"),
			new BibleBook(16, "Nehemiah", "Neh", "Ne", "", "11 20 32 23 19 19 73 18 38 39 36 47 31"),
			new BibleBook(17, "Esther", "Esth", "Es", "Est", "22 23 15 17 14 14 10 17 32 3"),
			new BibleBook(18, "Job", "Job", "Job", "Jb", "22 13 26 21 27 30 21 22 35 22 20 25 28 22 35 22 16 21 29 29 34 30 17 25 6 14 23 28 25 31 40 22 33 37 16 33 24 41 30 24 34 17"),
			new BibleBook(19, "Psalms", "Ps", "Ps", "Psalm,Psa,Pss", "6 12 8 8 12 10 17 9 20 18 7 8 6 7 5 11 15 50 14 9 13 31 6 10 22 12 14 9 11 12 24 11 22 22 28 12 40 22 13 17 13 11 5 26 17 11 9 14 20 23 19 9 6 7 23 13 11 11 17 12 8 12 11 10 13 20 7 35 36 5 24 20 28 23 10 12 20 72 13 19 16 8 18 12 13 17 7 18 52 17 16 15 5 23 11 13 12 9 9 5 8 28 22 35 45 48 43 13 31 7 10 10 9 8 18 19 2 29 176 7 8 9 4 8 5 6 5 6 8 8 3 18 3 3 21 26 9 8 24 13 10 7 12 15 21 10 20 14 9 6"),
			new BibleBook(20, "Proverbs", "Prov", "Pr", "Prv", "33 22 35 27 23 35 27 36 18 32 31 28 25 35 33 33 28 24 29 30 31 29 35 34 28 28 27 28 27 33 31"),
			new BibleBook(21, "Ecclesiastes", "Eccl", "Ec", "Eccles,Qoh", "18 26 22 16 20 12 29 17 18 20 10 14"),
			new BibleBook(22, "Song of Solomon", "Song", "So", "Song of Songs,Songs,Canticles", "17 17 11 16 16 13 13 14"),
			new BibleBook(23, "Isaiah", "Isa", "Is", "", "31 22 26 6 30 13 25 22 21 34 16 6 22 32 9 14 14 7 25 6 17 25 18 23 12 21 13 29 24 33 9 20 24 17 10 22 38 22 8 31 29 25 28 28 25 13 15 22 26 11 23 15 12 17 13 12 21 14 21 22 11 12 19 12 25 24"),
			new BibleBook(24, "Jeremiah", "Jer", "Je", "Jr", "19 37 25 31 31 30 34 22 26 25 23 17 27 22 21 21 27 23 15 18 14 30 40 10 38 24 22 17 32 24 40 44 26 22 19 32 21 28 18 16 18 22 13 30 5 28 7 47 39 46 64 34"),
			new BibleBook(25, "Lamentations", "Lam", "La", "Lm", "22 22 66 22 22"),
			new BibleBook(26, "Ezekiel", "Ezek", "Eze", "Ezk", "28 10 27 17 17 14 27 18 11 22 25 28 23 23 8 63 24 32 14 49 32 31 49 27 17 21 36 26 21 26 18 32 33 31 15 38 28 23 29 49 26 20 27 31 25 24 23 35"),
			new BibleBook(27, "Daniel", "Dan", "Da", "Dn", "21 49 30 37 31 28 28 27 27 21 45 13"),
			new BibleBook(28, "Hosea", "Hos", "Ho", "", "11 23 5 19 15 11 16 14 17 15 12 14 16 9"),
			new BibleBook(29, "Joel", "Joel", "Joe", "Jl", "20 32 21"),
			new BibleBook(30, "Amos", "Amos", "Am", "", "15 16 15 13 27 14 17 14 15"),
			new BibleBook(31, "Obadiah", "Obad", "Ob", "Obd", "21"),
			new BibleBook(32, "Jonah", "Jonah", "Jon", "Jnh", "17 10 10 11"),
			new BibleBook(33, "Micah", "Mic", "Mic", "Mc", "16 13 12 13 15 16 20"),
			new BibleBook(34, "Nahum", "Nah", "Na", "", "15 13 19"),
			new BibleBook(35, "Habakkuk", "Hab", "Hab", "Hb", "17 20 19"),
			new BibleBook(36, "Zephaniah", "Zeph", "Zep", "Zp", "18 15 20"),
			new BibleBook(37, "Haggai", "Hag", "Hag", "Hg", "15 23"),
			new BibleBook(38, "Zechariah", "Zech", "Zec", "Zc", "21 13 10 14 11 15 14 23 17 12 17 14 9 21"),
			new BibleBook(39, "Malachi", "Mal", "Mal", "Ml", "14 17 18 6"),
			new BibleBook(40, "Matthew", "Matt", "Mt", "Mat", "25 23 17 25 48 34 29 34 38 42 30 50 58 36 39 28 27 35 30 34 46 46 39 51 46 75 66 20"),
			new BibleBook(41, "Mark", "Mark", "Mk", "Mrk,Mr", "45 28 35 41 43 56 37 38 50 52 33 44 37 72 47 20"),
			new BibleBook(42, "Luke", "Luke", "Lk", "Luk", "80 52 38 44 39 49 50 56 62 42 54 59 35 35 32 31 37 43 48 47 38 71 56 53"),
			new BibleBook(43, "John", "John", "Jn", "Jhn,Joh", "51 25 36 54 47 71 53 59 41 42 57 50 38 31 27 33 26 40 42 31 25"),
			new BibleBook(44, "Acts", "Acts", "Ac", "Act", "26 47 26 37 42 15 60 40 43 48 30 25 52 28 41 40 34 28 41 38 40 30 35 27 27 32 44 31"),
			new BibleBook(45, "Romans", "Rom", "Ro", "Rm", "32 29 31 25 21 23 25 39 33 21 36 21 14 23 33 27"),
			new BibleBook(46, "1 Corinthians", "1 Cor", "1Co", "", "31 16 23 21 13 20 40 13 27 33 34 31 13 40 58 24"),
			new BibleBook(47, "2 Corinthians", "2 Cor", "2Co", "", "24 17 18 18 21 18 16 24 15 18 33 21 14"),
			new BibleBook(48, "Galatians", "Gal", "Ga", "", "24 21 29 31 26 18"),
			new BibleBook(49, "Ephesians", "Eph", "Eph", "", "23 22 21 32 33 24"),
			new BibleBook(50, "Philippians", "Phil", "Php", "Pp", "30 30 21 23"),
			new BibleBook(51, "Colossians", "Col", "Col", "", "29 23 25 18"),
			new BibleBook(52, "1 Thessalonians", "1 Thess", "1Th", "1 Thes", "10 20 13 18 28"),
			new BibleBook(53, "2 Thessalonians", "2 Thess", "2Th", "2 Thes", "12 17 18"),
			new BibleBook(54, "1 Timothy", "1 Tim", "1Ti", "1 Tm", "20 15 16 16 25 21"),
			new BibleBook(55, "2 Timothy", "2 Tim", "2Ti", "2 Tm", "18 26 17 22"),
			new BibleBook(56, "Titus", "Titus", "Tt", "Tit", "16 15 15"),
			new BibleBook(57, "Philemon", "Phlm", "Phm", "Philem", "25"),
			new BibleBook(58, "Hebrews", "Heb", "Heb", "", "14 18 19 16 14 20 28 13 28 39 40 29 25"),
			new BibleBook(59, "James", "Jas", "Jas", "Jm", "27 26 18 17 20"),
			new BibleBook(60, "1 Peter", "1 Pet", "1Pe", "1 Pt", "25 25 22 19 14"),
			new BibleBook(61, "2 Peter", "2 Pet", "2Pe", "2 Pt", "21 22 18"),
			new BibleBook(62, "1 John", "1 John", "1Jn", "1 Jhn", "10 29 24 21 21"),
			new BibleBook(63, "2 John", "2 John", "2Jn", "2 Jhn", "13"),
			new BibleBook(64, "3 John", "3 John", "3Jn", "3 Jhn", "15"),
			new BibleBook(65, "Jude", "Jude", "Jud", "Jd", "25"),
			new BibleBook(66, "Revelation", "Rev", "Re", "Rv,Revelations,Apocalypse", "20 29 22 11 14 17 17 13 21 11 19 18 18 20 8 21 18 24 21 15 27 21"),
		}.ToList().AsReadOnly();

		/// <summary>
		/// The book with a canonical number, or null.
		/// </summary>
		public static BibleBook? Get(int canonicalNumber) => canonicalNumber >= 1 && canonicalNumber <= All.Count ? All[canonicalNumber - 1] : null;

		internal ReadOnlyCollection<string> OtherNames { get; }

		private readonly int[] m_verseCounts;
	}
}
