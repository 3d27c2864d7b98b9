// Stands in for the native engine libXamarinApiNative (outside library), which the phone reaches through
// Shared.Api.IXamarinApiNativeInterop: it reads books from plain book files (format in BookFile.cs) and answers the
// engine's JSON methods from them. Licences are always locked: this engine holds no licences and nothing unlocks one.
// A book's milestone index is written next to the book file as "<book file>.milestones.db" (schema in
// stubs/Libronix.SearchEngine.Resource/MilestoneIndexSchema.cs) and reused while it is newer than the book file.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Facility.Core;
using Libronix.RichText.Conversions;
using Libronix.SearchEngine.Resource;
using Microsoft.Data.Sqlite;
using Shared.Api;
using Torbevex.XamarinApiNative.v1;

namespace NativeEngine
{
	public sealed class BookFileEngine : IXamarinApiNativeInterop
	{
		/// <summary>
		/// The version of this engine's book-file reader.
		/// </summary>
		public const string DriverVersion = "PlainBookFile 1";

		public void Initialize(string lrSystemPath)
		{
			SystemPath = lrSystemPath;
		}

		public void Uninitialize()
		{
			SystemPath = null;
			UserId = null;
			LicensesPath = null;
			m_books.Clear();
		}

		public void CreateApiForUser(string userId, string licensesPath)
		{
			UserId = userId;
			LicensesPath = licensesPath;
		}

		public string SystemPath { get; private set; }

		public string UserId { get; private set; }

		public string LicensesPath { get; private set; }

		public string HandleRequest(string method, string jsonData)
		{
			switch (method)
			{
			case "getResourceId":
				return Answer<GetResourceIdRequestDto>(jsonData, (x, book) => new GetResourceIdResponseDto { ResourceId = book.ResourceId });
			case "getResourceVersion":
				return Answer<GetResourceVersionRequestDto>(jsonData, (x, book) => new GetResourceVersionResponseDto { ResourceVersion = book.Version });
			case "getResourceDriverVersion":
				return Answer<GetResourceDriverVersionRequestDto>(jsonData, (x, book) => new GetResourceDriverVersionResponseDto { ResourceDriverVersion = DriverVersion });
			case "getMilestoneIndexConnectionString":
				return Answer<GetMilestoneIndexConnectionStringRequestDto>(jsonData, (x, book) => new GetMilestoneIndexConnectionStringResponseDto { MilestoneIndexConnectionString = GetMilestoneIndexPath(x.ResourceFilePath, book) });
			case "getRichTextForTextRange":
				return Answer<GetRichTextForTextRangeRequestDto>(jsonData, (x, book) => new GetRichTextForTextRangeResponseDto { RichText = ExportRichTextXml(book, x.IndexedOffset, x.IndexedLength) });
			case "getPlainTextForTextRange":
				return Answer<GetPlainTextForTextRangeRequestDto>(jsonData, (x, book) => new GetPlainTextForTextRangeResponseDto { PlainText = ExportPlainText(book, x.IndexedOffset, x.IndexedLength) });
			case "hasBaggageFile":
				return Answer<HasBaggageFileRequestDto>(jsonData, (x, book) => new HasBaggageFileResponseDto { HasBaggageFile = book.Baggage.ContainsKey(GetBaggageName(x.ResourceFilePath, x.BaggageFilePath)) });
			case "checkLicenses":
				return CheckLicenses(ServiceJsonUtility.FromJson<CheckLicensesRequestDto>(jsonData ?? "{}"));
			case "getOffsetFromDurablePositionContext":
				return Answer<GetOffsetFromDurablePositionContextRequestDto>(jsonData, (x, book) => new GetOffsetFromDurablePositionContextResponseDto { AbsoluteOffset = BookNavigation.GetOffsetFromDurablePositionContext(book, x) });
			case "getAbsoluteOffsetFromArticleAndOffset":
				return Answer<GetAbsoluteOffsetFromArticleAndOffsetRequestDto>(jsonData, (x, book) =>
				{
					var article = book.GetArticle(x.Article);
					return new GetAbsoluteOffsetFromArticleAndOffsetResponseDto { AbsoluteOffset = article != null && x.Offset >= 0 && x.Offset <= article.Length ? article.Start + x.Offset : null };
				});
			case "getArticleOffsetFromAbsoluteCharacter":
				return Answer<GetArticleOffsetFromAbsoluteCharacterRequestDto>(jsonData, (x, book) =>
				{
					var article = x.IndexedOffset == null ? null : book.FindArticleAt(x.IndexedOffset.Value);
					return article == null ? new GetArticleOffsetFromAbsoluteCharacterResponseDto { Success = false }
						: new GetArticleOffsetFromAbsoluteCharacterResponseDto { Article = article.Number, Offset = x.IndexedOffset - article.Start, Success = true };
				});
			case "articleIdToArticleNumber":
				return Answer<ArticleIdToArticleNumberRequestDto>(jsonData, (x, book) => new ArticleIdToArticleNumberResponseDto { ArticleNumber = book.FindArticle(x.ArticleId)?.Number ?? -1 });
			case "articleNumberToArticleId":
				return Answer<ArticleNumberToArticleIdRequestDto>(jsonData, (x, book) => new ArticleNumberToArticleIdResponseDto { ArticleId = book.GetArticle(x.ArticleNumber)?.Id });
			case "extractArticleAndOffset":
				return Answer<ExtractArticleAndOffsetRequestDto>(jsonData, (x, book) => BookNavigation.ExtractArticleAndOffset(book, x.Position));
			case "getAbsoluteRangeFromArticle":
				return Answer<GetAbsoluteRangeFromArticleRequestDto>(jsonData, (x, book) =>
				{
					var article = book.GetArticle(x.Article);
					return new GetAbsoluteRangeFromArticleResponseDto { AbsoluteStart = article?.Start, AbsoluteEnd = article?.End };
				});
			case "tryExpandToUnit":
				return Answer<TryExpandToUnitRequestDto>(jsonData, (x, book) => BookNavigation.TryExpandToUnit(book, x));
			case "tryMoveToUnit":
				return Answer<TryMoveToUnitRequestDto>(jsonData, (x, book) => BookNavigation.TryMoveToUnit(book, x));
			case "getExactText":
				return Answer<GetExactTextRequestDto>(jsonData, (x, book) =>
				{
					var article = book.GetArticle(x.Article);
					bool valid = article != null && x.Start >= 0 && x.Start <= x.End && x.End <= article.Length;
					return new GetExactTextResponseDto { Text = valid ? article.Text.Substring(x.Start.Value, x.End.Value - x.Start.Value) : null };
				});
			case "getDurablePositionContext":
				return Answer<GetDurablePositionContextRequestDto>(jsonData, (x, book) => new GetDurablePositionContextResponseDto { Context = BookNavigation.GetDurablePositionContext(book, x.Article, x.Offset) });
			case "crashNative":
				// A native crash ends the process; nothing is returned.
				Environment.FailFast("crashNative: deliberate crash of the native engine.");
				return null;
			}

			throw new ArgumentException("Unknown native method: " + method, nameof(method));
		}

		/// <summary>
		/// Copies a baggage stream of the book into unmanaged memory that <see cref="FreeByteArray"/> frees.
		/// </summary>
		public bool ReadBaggageFile(string resourceFilePath, string baggageFilePath, out IntPtr buffer, out IntPtr length)
		{
			buffer = IntPtr.Zero;
			length = IntPtr.Zero;
			var book = TryGetBook(resourceFilePath);
			if (book == null || !book.Baggage.TryGetValue(GetBaggageName(resourceFilePath, baggageFilePath), out var bytes))
				return false;

			buffer = Marshal.AllocHGlobal(Math.Max(1, bytes.Length));
			Marshal.Copy(bytes, 0, buffer, bytes.Length);
			length = new IntPtr(bytes.Length);
			return true;
		}

		public void FreeByteArray(IntPtr ptr)
		{
			if (ptr != IntPtr.Zero)
				Marshal.FreeHGlobal(ptr);
		}

		private static string CheckLicenses(CheckLicensesRequestDto request)
		{
			// Every licence is locked: the licence check stays in force.
			var statuses = (request?.CommerceIds ?? Array.Empty<string>()).Select(x => new LicenseStatusDto { CommerceId = x, IsUnlocked = false }).ToList();
			return ServiceJsonUtility.ToJson(new CheckLicensesResponseDto { Statuses = statuses });
		}

		/// <summary>
		/// Answers a per-book method; a book file that is missing or not a book gives an empty response.
		/// </summary>
		private string Answer<TRequest>(string jsonData, Func<TRequest, BookFile, object> answer)
		{
			var request = ServiceJsonUtility.FromJson<TRequest>(jsonData ?? "{}");
			string path = (string) typeof(TRequest).GetProperty("ResourceFilePath").GetValue(request);
			var book = TryGetBook(path);
			return book == null ? "{}" : ServiceJsonUtility.ToJson(answer(request, book));
		}

		private BookFile TryGetBook(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return null;

			var stamp = File.GetLastWriteTimeUtc(path);
			if (m_books.TryGetValue(path, out var cached) && cached.Stamp == stamp)
				return cached.Book;
			try
			{
				var book = BookFile.Read(path);
				m_books[path] = (stamp, book);
				return book;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		private static string ExportRichTextXml(BookFile book, int? offset, int? length)
		{
			if (offset == null || length == null || offset < 0 || length < 0 || offset + length > book.Length)
				return null;
			return Libronix.DigitalLibrary.RichText.DigitalLibraryRichText.Serializer.WriteRichTextToXml(book.ExportRichText(offset.Value, offset.Value + length.Value));
		}

		private static string ExportPlainText(BookFile book, int? offset, int? length)
		{
			if (offset == null || length == null || offset < 0 || length < 0 || offset + length > book.Length)
				return null;
			return RichTextToPlainText.Convert(book.ExportRichText(offset.Value, offset.Value + length.Value), new RichTextToPlainTextSettings());
		}

		private static string GetBaggageName(string resourceFilePath, string baggageFilePath)
		{
			// The stream may be named alone or as "<book file>/<name>".
			string prefix = resourceFilePath + "/";
			return baggageFilePath != null && baggageFilePath.StartsWith(prefix, StringComparison.Ordinal) ? baggageFilePath.Substring(prefix.Length) : baggageFilePath ?? "";
		}

		/// <summary>
		/// The path of the book's milestone index, written first when missing or older than the book file; empty when
		/// the book has no milestones.
		/// </summary>
		private string GetMilestoneIndexPath(string bookPath, BookFile book)
		{
			if (book.Milestones.Count == 0)
				return "";

			string indexPath = bookPath + ".milestones.db";
			lock (m_indexLock)
			{
				if (!File.Exists(indexPath) || File.GetLastWriteTimeUtc(indexPath) < File.GetLastWriteTimeUtc(bookPath))
					WriteMilestoneIndex(indexPath, book);
			}
			return indexPath;
		}

		private static void WriteMilestoneIndex(string indexPath, BookFile book)
		{
			string temporaryPath = indexPath + ".tmp";
			File.Delete(temporaryPath);
			using (var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = temporaryPath, Pooling = false }.ToString()))
			{
				connection.Open();
				using (var transaction = connection.BeginTransaction())
				{
					Execute(connection, MilestoneIndexSchema.CreateSql);
					Execute(connection, "INSERT INTO Info (Key, Value) VALUES ($key, $value)", ("$key", "SchemaVersion"), ("$value", MilestoneIndexSchema.SchemaVersion));
					var indexIds = new Dictionary<(string, string), long>();
					foreach (var milestone in book.Milestones)
					{
						if (!indexIds.TryGetValue((milestone.Kind, milestone.Name), out long indexId))
						{
							indexId = indexIds.Count + 1;
							indexIds.Add((milestone.Kind, milestone.Name), indexId);
							Execute(connection, "INSERT INTO Indexes (IndexId, Kind, Name) VALUES ($id, $kind, $name)", ("$id", indexId), ("$kind", milestone.Kind), ("$name", milestone.Name));
						}
						Execute(connection, "INSERT INTO Segments (IndexId, Offset, Length, Value) VALUES ($id, $offset, $length, $value)",
							("$id", indexId), ("$offset", milestone.Offset), ("$length", milestone.Length), ("$value", milestone.Value));
					}
					transaction.Commit();
				}
			}
			File.Move(temporaryPath, indexPath, true);
		}

		private static void Execute(SqliteConnection connection, string sql, params (string Name, object Value)[] parameters)
		{
			using (var command = connection.CreateCommand())
			{
				command.CommandText = sql;
				foreach (var (name, value) in parameters)
					command.Parameters.AddWithValue(name, value);
				command.ExecuteNonQuery();
			}
		}

		private readonly ConcurrentDictionary<string, (DateTime Stamp, BookFile Book)> m_books = new ConcurrentDictionary<string, (DateTime, BookFile)>();
		private readonly object m_indexLock = new object();
	}
}
