// Stands in for Libronix.DataTypes (outside library): loading, saving, converting and scanning references.
using System.Collections.Generic;
using System.Linq;
using Libronix.Globalization;

namespace Libronix.DataTypes
{
	public static class DataTypeUtility
	{
		/// <summary>
		/// Loads a raw reference, "name.body"; null when the data type is unknown or the body
		/// is not a reference of it.
		/// </summary>
		public static DataTypeReference? TryLoadReference(string raw)
		{
			if (string.IsNullOrEmpty(raw))
				return null;
			int dotIndex = raw.IndexOf('.');
			if (dotIndex <= 0 || !DataTypeManager.Instance.DataTypes.TryGetValue(raw.Substring(0, dotIndex), out var dataType))
				return null;
			return dataType.TryLoadReference(raw.Substring(dotIndex + 1));
		}

		/// <summary>
		/// The URI form, "alias:body".
		/// </summary>
		public static string SaveForUri(DataTypeReference reference) => reference.DataType.UriAlias + ":" + reference.SaveBody();

		/// <summary>
		/// Loads the URI form, "alias:body"; the part before the colon may also be a data type name.
		/// </summary>
		public static DataTypeReference? TryLoadReferenceFromUri(string uri)
		{
			if (string.IsNullOrEmpty(uri))
				return null;
			int colonIndex = uri.IndexOf(':');
			if (colonIndex <= 0)
				return null;
			string alias = uri.Substring(0, colonIndex);
			var manager = DataTypeManager.Instance;
			var dataType = manager.FindDataTypeByAlias(alias) ?? (manager.DataTypes.TryGetValue(alias, out var named) ? named : null);
			return dataType?.TryLoadReference(uri.Substring(colonIndex + 1));
		}

		public static bool CanConvertTo(this DataTypeReference reference, DataType dataType) =>
			reference.DataType == dataType || reference.DataType.CanConvertReferencesTo(dataType);

		public static IEnumerable<DataTypeReference> ConvertTo(this DataTypeReference reference, DataType dataType) =>
			reference.DataType == dataType ? new[] { reference } : reference.DataType.ConvertReferencesTo(dataType, new[] { reference });

		/// <summary>
		/// Converts to one reference: several results are joined into one range; null when
		/// nothing results.
		/// </summary>
		public static DataTypeReference? ConvertToSingle(DataTypeReference reference, DataType dataType)
		{
			var references = ConvertTo(reference, dataType).ToList();
			if (references.Count == 0)
				return null;
			if (references.Count == 1 || !(dataType is IRangedDataType rangedDataType))
				return references[0];
			return rangedDataType.CreateReferenceRange(references[0], references[references.Count - 1]);
		}

		public static bool NarrowlyIntersects(DataTypeReference first, DataTypeReference second) => first.NarrowlyIntersects(second);

		/// <summary>
		/// Finds references in a block of text, including lists that follow each one.
		/// </summary>
		public static IEnumerable<ParsedReference> ScanForReferences(DataType dataType, Culture culture, string text) =>
			dataType.GetFormatInfo(culture).ScanReferences(text);
	}
}
