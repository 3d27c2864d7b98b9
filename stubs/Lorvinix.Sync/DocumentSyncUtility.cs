// Stands in for Lorvinix.Sync.DocumentSyncUtility (outside sync library): document IDs. A document ID is the
// service name followed by the document's GUID in lowercase with dashes, e.g. "Notese5850dbc-5f8d-4061-81f1-37b14c6b048f".
using System;
using System.Globalization;

namespace Lorvinix.Sync
{
	/// <summary>
	/// Converts between document IDs and GUIDs.
	/// </summary>
	public static class DocumentSyncUtility
	{
		/// <summary>
		/// Converts a GUID to the document ID of the given service.
		/// </summary>
		public static string ConvertGuidToDocumentId(string serviceName, Guid guid)
		{
			if (string.IsNullOrEmpty(serviceName))
				throw new ArgumentNullException(nameof(serviceName));
			return serviceName + guid.ToString("D", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a document ID to its GUID.
		/// </summary>
		/// <exception cref="ArgumentNullException">documentId is null.</exception>
		/// <exception cref="FormatException">The document ID has an invalid format.</exception>
		public static Guid ConvertDocumentIdToGuid(string documentId)
		{
			if (documentId == null)
				throw new ArgumentNullException(nameof(documentId));
			Guid? guid = TryConvertDocumentIdToGuid(documentId);
			if (guid == null)
				throw new FormatException("Invalid document ID: " + documentId);
			return guid.Value;
		}

		/// <summary>
		/// Converts a document ID to its GUID, or returns null if it is not a document ID.
		/// </summary>
		public static Guid? TryConvertDocumentIdToGuid(string documentId)
		{
			if (documentId == null || documentId.Length <= c_guidLength)
				return null;
			string prefix = documentId.Substring(0, documentId.Length - c_guidLength);
			string guidText = documentId.Substring(prefix.Length);
			foreach (char ch in prefix)
			{
				if (!char.IsAsciiLetterOrDigit(ch))
					return null;
			}
			Guid guid;
			if (!Guid.TryParseExact(guidText, "D", out guid) || guid.ToString("D", CultureInfo.InvariantCulture) != guidText)
				return null;
			return guid;
		}

		const int c_guidLength = 36;
	}
}
