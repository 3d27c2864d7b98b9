/*
 * Builds and parses style paths of the form palette/style, escaping each title so that any text
 * can appear on either side. JoinStylePath escapes each part and joins them with one slash.
 * SplitStylePath undoes this through DecodeParts, and IsStylePath reports whether SplitStylePath
 * succeeds without letting an exception escape.
 */
namespace Lorvinix.Documents.Contracts.Highlighting.V3
{
    using Libronix.Utility;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;

    public static class HighlightingUtility
    {
        private static string EncodePart(string part)
        {
            // Backslashes must be doubled before slashes are escaped. Otherwise the backslash
            // added for a slash would be doubled too, and "a/b" would become a\\/b, which decodes
            // as "a\" followed by a split.
            return part.Replace(@"\", @"\\").Replace("/", @"\/");
        }

        public static string JoinStylePath(string paletteTitle, string styleTitle)
        {
            if (string.IsNullOrEmpty(paletteTitle))
            {
                throw new ArgumentException("paletteTitle cannot be null or empty.", "paletteTitle");
            }
            if (string.IsNullOrEmpty(styleTitle))
            {
                throw new ArgumentException("styleTitle cannot be null or empty.", "styleTitle");
            }
            // For example, palette "A/B" and style C\D give A\/B/C\\D, which SplitStylePath turns
            // back into "A/B" and C\D.
            return (EncodePart(paletteTitle) + "/" + EncodePart(styleTitle));
        }

        /// <summary>
        /// A null or empty value raises ArgumentException and a bad escape or wrong part count
        /// raises FormatException, and both map to false. DecodeParts is lazy, so its exception
        /// surfaces inside SplitStylePath's ToList, which is still within this try block.
        /// </summary>
        public static bool IsStylePath(string value)
        {
            string paletteTitle;
            string styleTitle;
            try
            {
                SplitStylePath(value, out paletteTitle, out styleTitle);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Walks the text once. A backslash makes the next character literal, and an unescaped
        /// slash ends the current part. For A\/B/C the parts are "A/B" and "C".
        /// </summary>
        private static IEnumerable<string> DecodeParts(string parts)
        {
            StringBuilder sb = new StringBuilder();
            bool isEscaping = false;
            foreach (char ch in parts)
            {
                if (isEscaping)
                {
                    sb.Append(ch);
                    isEscaping = false;
                }
                else if (ch == '\\')
                {
                    isEscaping = true;
                }
                else if (ch == '/')
                {
                    yield return sb.ToString();
                    sb.Length = 0;
                }
                else
                {
                    sb.Append(ch);
                }
            }
            if (isEscaping)
            {
                throw new FormatException("Style path ended with a backslash.");
            }
            // The last part is always yielded, even when it is empty, so "x/" yields "x" and "".
            yield return sb.ToString();
        }

        public static void SplitStylePath(string stylePath, out string paletteTitle, out string styleTitle)
        {
            if (string.IsNullOrEmpty(stylePath))
            {
                throw new ArgumentException("stylePath cannot be null or empty.", "stylePath");
            }
            // Empty parts count as parts, so "/x" splits into "" and "x" and is accepted here.
            List<string> list = DecodeParts(stylePath).ToList<string>();
            if (list.Count != 2)
            {
                throw new FormatException(StringUtility.FormatInvariant("stylePath, '{0}', is not in the correct format.", new object[] { stylePath }));
            }
            paletteTitle = list[0];
            styleTitle = list[1];
        }
    }
}
