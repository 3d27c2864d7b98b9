// Stands in for Libronix.SearchEngine.Resource (outside library): opens a book's milestone index, an SQLite database in
// the schema of MilestoneIndexSchema.cs, and holds its indexes.
using System;
using System.Collections.Generic;
using System.Linq;
using Libronix.DataTypes;
using Libronix.Utility;
using Microsoft.Data.Sqlite;

namespace Libronix.SearchEngine.Resource
{
	public sealed class TextSegmentIndexManager
	{
		private TextSegmentIndexManager(List<TextSegmentIndex> indexes)
		{
			Indexes = indexes.AsReadOnly();
			ReferenceIndexes = indexes.OfType<TextSegmentReferenceIndex>().ToDictionary(x => x.DataType);
		}

		/// <summary>
		/// Opens the index; null when the database can't be opened or was written in another schema version than the
		/// one asked for. Indexes of a data type or language that is not known are left out.
		/// </summary>
		public static TextSegmentIndexManager TryOpenWithConnectionString(string connectionString, string schemaVersion)
		{
			try
			{
				using (var connection = new SqliteConnection(connectionString))
				{
					connection.Open();
					if (ReadSchemaVersion(connection) != schemaVersion)
						return null;
					return new TextSegmentIndexManager(ReadIndexes(connection));
				}
			}
			catch (SqliteException)
			{
				return null;
			}
		}

		public IEnumerable<TextSegmentIndex> Indexes { get; }

		public IDictionary<DataType, TextSegmentReferenceIndex> ReferenceIndexes { get; }

		private static string ReadSchemaVersion(SqliteConnection connection)
		{
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT Value FROM Info WHERE Key = $key";
				command.Parameters.AddWithValue("$key", "SchemaVersion");
				return command.ExecuteScalar() as string;
			}
		}

		private static List<TextSegmentIndex> ReadIndexes(SqliteConnection connection)
		{
			var indexes = new List<TextSegmentIndex>();
			var definitions = new List<(long Id, string Kind, string Name)>();
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT IndexId, Kind, Name FROM Indexes ORDER BY IndexId";
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
						definitions.Add((reader.GetInt64(0), reader.GetString(1), reader.GetString(2)));
				}
			}

			foreach (var (id, kind, name) in definitions)
			{
				var rows = ReadSegments(connection, id);
				if (kind == MilestoneIndexSchema.ReferenceKind)
				{
					var dataType = DataTypeManager.Instance.DataTypes.TryGetValue(name, out var found) ? found : null;
					if (dataType != null)
						indexes.Add(new TextSegmentReferenceIndex(dataType, rows));
				}
				else if (kind == MilestoneIndexSchema.HeadwordKind)
				{
					var language = LanguageName.TryCreate(name);
					if (language != null)
						indexes.Add(new TextSegmentHeadwordIndex(language.Value, rows));
				}
			}
			return indexes;
		}

		private static List<KeyValuePair<TextSegment, string>> ReadSegments(SqliteConnection connection, long indexId)
		{
			var rows = new List<KeyValuePair<TextSegment, string>>();
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT Offset, Length, Value FROM Segments WHERE IndexId = $id ORDER BY Offset, Length";
				command.Parameters.AddWithValue("$id", indexId);
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
						rows.Add(new KeyValuePair<TextSegment, string>(new TextSegment(reader.GetInt32(0), reader.GetInt32(1)), reader.GetString(2)));
				}
			}
			return rows;
		}
	}
}
