// Stands in for Libronix.DigitalLibrary (outside library): the list of older versions of a book whose offsets can be
// mapped to the current version. It is read from the book's baggage stream "position_upgrade_manifest.dat".
//
// Format (chosen here; UTF-8 text, one entry a line, blank lines and lines starting with '#' ignored):
//   <old version> <name of the baggage stream holding that version's offset map>
// An offset map (UTF-8 text, same rules) has two kinds of line:
//   article <article id> <absolute offset of the article in the old version>
//   span <old start> <length> <new start>     the old offsets [old start, old start + length] map to
//                                             new start + (old offset - old start); offsets in no span were removed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Libronix.DigitalLibrary
{
	public sealed class PositionUpgradeManifest
	{
		private PositionUpgradeManifest(Dictionary<string, string> mapNames)
		{
			m_mapNames = mapNames;
			m_maps = new Dictionary<string, PositionUpgradeMap>(StringComparer.Ordinal);
		}

		/// <summary>
		/// Reads a manifest; null when the stream is not a manifest.
		/// </summary>
		public static PositionUpgradeManifest TryCreate(Stream stream)
		{
			var mapNames = new Dictionary<string, string>(StringComparer.Ordinal);
			using (var reader = new StreamReader(stream, Encoding.UTF8))
			{
				foreach (var fields in ReadLines(reader))
				{
					if (fields.Length != 2)
						return null;
					mapNames[fields[0]] = fields[1];
				}
			}
			return mapNames.Count == 0 ? null : new PositionUpgradeManifest(mapNames);
		}

		/// <summary>
		/// The offset map of an older version, read through the book's baggage reader once; null when the version is
		/// not in the manifest or its map can't be read.
		/// </summary>
		internal PositionUpgradeMap GetMap(string version, Func<string, byte[]> readBaggageFile)
		{
			if (version == null || !m_mapNames.TryGetValue(version, out var mapName))
				return null;
			lock (m_maps)
			{
				if (!m_maps.TryGetValue(version, out var map))
				{
					var bytes = readBaggageFile(mapName);
					map = bytes == null ? null : PositionUpgradeMap.TryCreate(bytes);
					m_maps[version] = map;
				}
				return map;
			}
		}

		internal static IEnumerable<string[]> ReadLines(TextReader reader)
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length != 0 && line[0] != '#')
					yield return line.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		private readonly Dictionary<string, string> m_mapNames;
		private readonly Dictionary<string, PositionUpgradeMap> m_maps;
	}
}
