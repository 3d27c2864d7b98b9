// Stands in for Libronix.DigitalLibrary (outside library): maps offsets saved against an older version of a book to
// the current version, through the book's position upgrade manifest (format in PositionUpgradeManifest.cs).
using System;

namespace Libronix.DigitalLibrary
{
	public static class PositionUpgradeUtility
	{
		public static bool UpgradeVersionedAbsoluteOffset(PositionUpgradeManifest manifest, Func<string, byte[]> readBaggageFile, string resourceVersion, int oldOffset, out int newOffset)
		{
			newOffset = -1;
			var map = manifest?.GetMap(resourceVersion, readBaggageFile);
			return map != null && map.TryMapOffset(oldOffset, out newOffset);
		}

		/// <summary>
		/// Maps a range by its two ends; fails when either end was removed or the ends cross.
		/// </summary>
		public static bool UpgradeVersionedAbsoluteOffsetLength(PositionUpgradeManifest manifest, Func<string, byte[]> readBaggageFile, string resourceVersion, int oldOffset, int oldLength, out int newOffset, out int newLength)
		{
			newLength = -1;
			var map = manifest?.GetMap(resourceVersion, readBaggageFile);
			if (map == null || !map.TryMapOffset(oldOffset, out newOffset))
			{
				newOffset = -1;
				return false;
			}
			if (!map.TryMapOffset(oldOffset + oldLength, out int newEnd) || newEnd < newOffset)
				return false;
			newLength = newEnd - newOffset;
			return true;
		}

		/// <summary>
		/// The absolute offset an article had in an older version.
		/// </summary>
		public static bool GetVersionedArticleAbsoluteOffset(PositionUpgradeManifest manifest, Func<string, byte[]> readBaggageFile, string resourceVersion, string articleId, out int offset)
		{
			offset = -1;
			var map = manifest?.GetMap(resourceVersion, readBaggageFile);
			return map != null && map.TryGetArticleOffset(articleId, out offset);
		}
	}
}
