using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.Highlighting.V2
{
	/// <summary>
	/// Provides utility methods to assist in the retrieval of highlight styles.
	/// </summary>
	public static class HighlightingUtility
	{
		/// <summary>
		/// Joins the specified palette and style titles together into a style path.
		/// </summary>
		/// <param name="paletteTitle">The palette title.</param>
		/// <param name="styleTitle">The style title.</param>
		/// <returns>A style path that represents the style with the specified palette and style title.</returns>
		/// <exception cref="ArgumentException"><paramref name="paletteTitle" /> is null or empty.
		/// -or-
		/// <paramref name="styleTitle" /> is null or empty.</exception>
		public static string JoinStylePath(string paletteTitle, string styleTitle)
		{
			// Titles are checked here because an empty part would still produce a path, but the
			// caller could not tell it apart from a malformed one.
			if (string.IsNullOrEmpty(paletteTitle))
				throw new ArgumentException("paletteTitle cannot be null or empty.", "paletteTitle");
			if (string.IsNullOrEmpty(styleTitle))
				throw new ArgumentException("styleTitle cannot be null or empty.", "styleTitle");

			// Backslashes are escaped before slashes, so that the backslash added in front of a
			// slash is not doubled. For example, "A/B" and "C" join as "A\/B/C".
			return EncodePart(paletteTitle) + "/" + EncodePart(styleTitle);
		}

		/// <summary>
		/// Splits the specified style path into a palette title and style title.
		/// </summary>
		/// <param name="stylePath">The style path.</param>
		/// <param name="paletteTitle">When this method returns, contains the palette title.</param>
		/// <param name="styleTitle">When this method returns, contains the style title.</param>
		/// <exception cref="ArgumentException"><paramref name="stylePath" /> is null or empty.</exception>
		/// <exception cref="FormatException"><paramref name="stylePath"/> is not in the correct format.</exception>
		/// <seealso cref="IsStylePath"/>
		/// <seealso cref="JoinStylePath"/>
		public static void SplitStylePath(string stylePath, out string paletteTitle, out string styleTitle)
		{
			if (string.IsNullOrEmpty(stylePath))
				throw new ArgumentException("stylePath cannot be null or empty.", "stylePath");

			// An unescaped slash splits the path into parts, so a path with no slash or with two
			// of them yields a count other than 2 and is rejected.
			List<string> splitStylePath = DecodeParts(stylePath).ToList();
			if (splitStylePath.Count != 2)
				throw new FormatException("stylePath, '{0}', is not in the correct format.".FormatInvariant(stylePath));

			paletteTitle = splitStylePath[0];
			styleTitle = splitStylePath[1];
		}

		/// <summary>
		/// Determines whether the specified value is in the form of a style path.
		/// </summary>
		/// <param name="value">A nullable string to check.</param>
		/// <returns><see langword="true"/> if <paramref name="value"/> is in the form of a style path; otherwise, <see langword="false"/>.</returns>
		public static bool IsStylePath(string value)
		{
			// Both exception types mean the value is not a style path, so null, empty and
			// malformed values all return false instead of throwing.
			try
			{
				string paletteTitle, styleTitle;
				SplitStylePath(value, out paletteTitle, out styleTitle);
				return true;
			}
			catch (FormatException)
			{
			}
			catch (ArgumentException)
			{
			}

			return false;
		}
		
		private static string EncodePart(string part)
		{
			return part.Replace(@"\", @"\\").Replace("/", @"\/");
		}

		/// <summary>
		/// This is an iterator, so the trailing-backslash exception is thrown only while
		/// enumerating, which the ToList call in SplitStylePath forces.
		/// </summary>
		private static IEnumerable<string> DecodeParts(string parts)
		{
			StringBuilder part = new StringBuilder();
			bool isEscaping = false;
			foreach (char chr in parts)
			{
				// Any character after a backslash is taken literally, including a slash or another
				// backslash.
				if (isEscaping)
				{
					part.Append(chr);
					isEscaping = false;
				}
				else if (chr == '\\')
				{
					isEscaping = true;
				}
				else if (chr == '/')
				{
					yield return part.ToString();
					// Clearing the builder lets it be reused for the next part; the string for
					// this part has already been copied out.
					part.Length = 0;
				}
				else
				{
					part.Append(chr);
				}
			}

			if (isEscaping)
				throw new FormatException("Style path ended with a backslash.");

			// The last part is always yielded, even when empty, so "A/" splits into "A" and "".
			yield return part.ToString();
		}
	}
}
