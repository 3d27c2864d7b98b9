// Stands in for Libronix.DataTypes (outside library): the registry of data types.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.DataTypes.Bible;

namespace Libronix.DataTypes
{
	/// <summary>
	/// Holds the data types by name. This stand-in knows Bible data types only: a generic
	/// "bible" and some versions, all in one versification. Other names are unknown.
	/// </summary>
	public sealed class DataTypeManager
	{
		public static DataTypeManager Instance { get; } = new DataTypeManager();

		private DataTypeManager()
		{
			var dataTypes = new DataType[]
			{
				new BibleDataType("bible", "Bible", "Bible", "Bible", isGeneric: true),
				new BibleDataType("bible+esv", "BibleESV", "English Standard Version", "ESV"),
				new BibleDataType("bible+kjv", "BibleKJV", "King James Version", "KJV"),
				new BibleDataType("bible+nasb", "BibleNASB", "New American Standard Bible", "NASB"),
				new BibleDataType("bible+niv", "BibleNIV", "New International Version", "NIV"),
				new BibleDataType("bible+nrsv", "BibleNRSV", "New Revised Standard Version", "NRSV"),
			};
			DataTypes = new ReadOnlyDictionary<string, DataType>(dataTypes.ToDictionary(x => x.Name, StringComparer.Ordinal));
			m_byAlias = dataTypes.ToDictionary(x => x.UriAlias, StringComparer.OrdinalIgnoreCase);
		}

		public IReadOnlyDictionary<string, DataType> DataTypes { get; }

		/// <summary>
		/// Finds a data type by its URI alias, ignoring case; null if none has it.
		/// </summary>
		public DataType? FindDataTypeByAlias(string alias) => alias != null && m_byAlias.TryGetValue(alias, out var dataType) ? dataType : null;

		/// <summary>
		/// Loads a raw reference; null when it does not load.
		/// </summary>
		public DataTypeReference? LoadReference(string raw) => DataTypeUtility.TryLoadReference(raw);

		private readonly Dictionary<string, DataType> m_byAlias;
	}
}
