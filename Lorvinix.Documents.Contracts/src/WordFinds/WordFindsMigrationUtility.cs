/*
 * Converts a word find stored as XML into a WordFindSyncItem, and turns a zero-based position into
 * a sort rank. LoadFromXml finds the data element and splits the flat grid string into equal-width
 * rows. It gathers words from the available and removed lists through InsertWords and reads
 * settings through the required-element and required-attribute helpers, which throw
 * FormatException when a piece is absent. Optional boolean settings fall back to false instead of
 * throwing.
 */
using Libronix.Utility;
using Libronix.Utility.IfNotNull;
using Libronix.Utility.Invariant;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;

namespace Lorvinix.Documents.Contracts.WordFinds
{
    public static class WordFindsMigrationUtility
    {
        public static readonly string MissingResourceId = "MissingResourceId";

        /// <summary>
        /// Ranks are spaced DefaultRankGap apart, starting one gap above zero: index 0 gives
        /// 1,000,000,000 and index 2 gives 3,000,000,000.
        /// </summary>
        public static long GetRankFromPositionIndex(long positionIndex)
        {
            return (positionIndex + 1) * WordFindSyncItem.DefaultRankGap;
        }

        public static WordFindSyncItem LoadFromXml(string xml)
        {
            XElement xWordFindData = XElement.Parse(xml);

            // The root element may have any name; without a word-find-data child the method
            // returns null rather than throwing.
            XElement xData = xWordFindData.Element("word-find-data");

            if (xData == null)
            {
                return null;
            }

            XElement xSettings = GetRequiredElement(xData, "settings");

            XElement xWordGrid = xData.Element("word-grid");
            if (xWordGrid == null)
            {
                throw CreateMissingElementException("word-grid");
            }
            string sWordGrid = GetRequiredAttributeValue(xWordGrid, "value");
            int rows = GetRequiredAttributeValue(xWordGrid, "rows", InvariantConvert.ParseInt32);

            var grid = new List<string>();
            if (rows > 0)
            {
                // Integer division sets the row width. A 12-character value with rows=3 gives
                // width 4 and rows taken from offsets 0, 4 and 8; with 13 characters the width is
                // still 4 and the last character is not used. A rows value of zero or less leaves
                // the grid empty.
                var columns = sWordGrid.Length / rows;
                foreach (int row in Enumerable.Range(0, rows))
                {
                    grid.Add(sWordGrid.Substring(row * columns, columns));
                }
            }

            var gridReadOnly = new ReadOnlyCollection<string>(grid);

            XElement xAvailableWords = GetRequiredElement(xData, "available-words");
            XElement xRemovedWords = GetRequiredElement(xData, "removed-words");

            var words = new Dictionary<string, Word>();
            InsertWords(xAvailableWords, words, false);
            // Removed words are inserted second, so a root listed in both groups keeps its removed
            // entry with IsRemoved set.
            InsertWords(xRemovedWords, words, true);

            var passageAttr = GetRequiredElement(xData, "passage").Attribute("value");
            var passage = passageAttr.IfNotNull(x => x.Value);
            // The passage element is required but its value attribute is not; a missing value
            // becomes an empty string, which passes the item's non-null passage check.
            passage = (passageAttr == null || passage == null) ? "" : passage;

            // Title and References are left unset, and ValidateCore rejects a null Title, so a
            // title must be assigned before the item is validated.
            return new WordFindSyncItem
            {
                ResourceId = xWordFindData.Element("resource-id").IfNotNull(
                    x => string.IsNullOrEmpty(x.Value)
                    ? null
                    : x.Value),

                Culture = GetRequiredAttributeValue(xSettings, "culture"),
                Display = GetRequiredAttributeValue(xSettings, "display", EnumUtility.Parse<WordFindDisplay>),
                Size = GetRequiredAttributeValue(xSettings, "size", EnumUtility.Parse<WordFindSize>),

                AllowUp = GetOptionalBooleanAttributeValue(xSettings, "allow-up"),
                AllowLeft = GetOptionalBooleanAttributeValue(xSettings, "allow-left"),
                AllowDiagonals = GetOptionalBooleanAttributeValue(xSettings, "allow-diagonals"),
                AllowBackwards = GetOptionalBooleanAttributeValue(xSettings, "allow-backwards"),

                Grid = gridReadOnly,
                Words = new ReadOnlyDictionary<string, Word>(words),
                Passage = passage
            };
        }

        /// <summary>
        /// Every child element is read as a word whatever its name, and each listed attribute is
        /// required, so one missing attribute aborts the whole load.
        /// </summary>
        private static void InsertWords(XElement source, Dictionary<string, Word> words, bool removed)
        {
            foreach (XElement xWord in source.Elements())
            {
                var root = GetRequiredAttributeValue(xWord, "root");

                var word = new Word
                {
                    Culture = GetRequiredAttributeValue(xWord, "culture"),
                    Content = GetRequiredAttributeValue(xWord, "content"),

                    Weight = GetRequiredAttributeValue(xWord, "weight", InvariantConvert.ParseDouble),
                    Direction = GetRequiredAttributeValue(xWord, "direction", EnumUtility.Parse<WordDirection>),
                    Angle = GetRequiredAttributeValue(xWord, "angle", EnumUtility.Parse<WordAngle>),

                    RowStart = GetRequiredAttributeValue(xWord, "row-start", InvariantConvert.ParseInt32),
                    RowEnd = GetRequiredAttributeValue(xWord, "row-end", InvariantConvert.ParseInt32),

                    ColumnStart = GetRequiredAttributeValue(xWord, "column-start", InvariantConvert.ParseInt32),
                    ColumnEnd = GetRequiredAttributeValue(xWord, "column-end", InvariantConvert.ParseInt32),

                    IsFound = GetRequiredAttributeValue(xWord, "is-found", InvariantConvert.ParseBoolean),
                    IsPlaced = GetRequiredAttributeValue(xWord, "is-placed", InvariantConvert.ParseBoolean),
                    IsRemoved = removed
                };

                words[root] = word;
            }
        }

        private static XElement GetRequiredElement(XElement fatherElement, string elementName)
        {
            var element = fatherElement.Element(elementName);
            if (element == null)
            {
                throw CreateMissingElementException(elementName);
            }

            return element;
        }

        private static string GetRequiredAttributeValue(XElement element, string attributeName)
        {
            return GetRequiredAttributeValue<string>(element, attributeName, str => str);
        }

        /// <summary>
        /// The transform runs only after the attribute is found, and any exception thrown by a
        /// parser such as ParseInt32 reaches the caller uncaught.
        /// </summary>
        private static T GetRequiredAttributeValue<T>(XElement element, string attributeName, Func<string, T> transform)
        {
            var attribute = element.Attribute(attributeName);
            if ((attribute == null) || (attribute.Value == null))
            {
                throw CreateMissingAttributeException(attributeName, element.Name.LocalName);
            }

            return transform(attribute.Value);
        }

        private static bool GetOptionalBooleanAttributeValue(XElement element, string attributeName)
        {
            bool result;
            // Casting a missing attribute yields null, and bool.TryParse then fails and leaves
            // result false, so an absent or unparsable value reads as false.
            bool.TryParse((string)element.Attribute(attributeName), out result);
            return result;
        }

        /// <summary>
        /// These factories only build the exception; callers throw it.
        /// </summary>
        private static FormatException CreateMissingElementException(string element)
        {
            return new FormatException("Missing element \"" + element + "\" in XML word find source.");
        }

        private static FormatException CreateMissingAttributeException(string attribute, string element)
        {
            return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element + "\" in XML word find source.");
        }
    }
}
