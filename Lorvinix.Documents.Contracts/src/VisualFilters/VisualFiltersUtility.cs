/*
 * Converts an XML description of a visual filter into a VisualFilterSyncItem, mapping style names
 * to style paths through a caller-supplied function, and keeps a fixed set of system style names
 * for lookup. LoadFromXml reads the search kind and queries first and returns null when either is
 * absent. Otherwise it fills the item from optional and required elements, and the required ones
 * go through the GetRequired helpers, which throw FormatException naming what is missing.
 * Malformed XML or unparseable values surface as exceptions from XElement.Parse and the parse
 * calls.
 */
#region Usings

using Libronix.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

#endregion

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFiltersUtility
    {
        public static VisualFilterSyncItem LoadFromXml(
            string xml,
            Func<string, string> getStylePathFromName)
        {
            VisualFilterSyncItem found = null;

            XElement parent = XElement.Parse(xml);

            var searchKind = parent.Element("search-kind");
            var queries = parent.Element("queries");

            // Without both elements the input is not treated as a visual filter, and null is
            // returned instead of an exception.
            if (searchKind != null && queries != null)
            {
                // SearchKind is matched case-insensitively. match-case and match-all-word-forms
                // are optional and stay null when missing, while a present value other than "true"
                // or "false" (in any case) makes Boolean.Parse throw. MatchEquivalentReferences is
                // not read here and stays null.
                found = new VisualFilterSyncItem
                {
                    SearchKind = EnumUtility.Parse<VisualFilterSearchKind>(searchKind.Value, CaseSensitivity.CaseInsensitive),
                    MatchCase = parent.Element("match-case").IfNotNull(x => (bool?) Boolean.Parse(x.Value)),
                    MatchForms = parent.Element("match-all-word-forms").IfNotNull(x => (bool?) Boolean.Parse(x.Value))
                };

                var range = parent.Element("reference-range");

                if (range != null)
                {
                    var visualRange = new VisualFilterRange();
                    // The reference-range text is itself a parameter string, and its Title,
                    // References and IsUserDefined entries are each required.
                    var parameters = new ParametersDictionary(range.Value);

                    string title;
                    if (!parameters.TryGetValue("Title", out title))
                        throw CreateMissingAttributeException("Title", "reference-range");

                    visualRange.Title = title;

                    string references;
                    if (!parameters.TryGetValue("References", out references))
                        throw CreateMissingAttributeException("References", "reference-range");

                    // Splitting on single spaces leaves empty entries where spaces repeat, so "a
                    // b" gives "a", "", "b", and the removal step turns it into "a", "b". An
                    // all-blank value leaves References null.
                    var referencesList = new List<string>(references.Split(new char[] { ' ' }));
                    referencesList.RemoveWhere(x => x.IsNullOrEmpty());

                    visualRange.References = referencesList.ToReadOnlyCollection().NullIfEmpty();

                    string isUserDefined;
                    if (!parameters.TryGetValue("IsUserDefined", out isUserDefined))
                        throw CreateMissingAttributeException("IsUserDefined", "reference-range");

                    visualRange.IsUserDefined = Boolean.Parse(isUserDefined);

                    found.Range = visualRange;
                }

                // The resource list is the one required element besides the search kind and
                // queries; its absence throws FormatException through GetRequiredElementValue.
                found.ResourceList = ResourceLists.ResourceList.LoadFromParametersDictionary(new ParametersDictionary(GetRequiredElementValue(parent, "saved-resource-list-provider")));

                found.Morph = parent.Element("selected-morphology").IfNotNull(x => x.Value);

                var selectedMarkupAndFields = parent.Element("selected-markup-and-fields");
                if (selectedMarkupAndFields != null)
                {
                    var selection = new VisualFilterSelection();

                    bool fields = false;
                    var fieldsList = new List<string>();
                    var stylesList = new List<string>();

                    // Tokens before a ";" are style names mapped through getStylePathFromName,
                    // tokens after it are field names kept as written, and a "#" ends the scan.
                    // For "A B ; c d # e" this gives styles for A and B and fields c and d, and it
                    // ignores e.
                    foreach (var fieldOrStyle in StringUtility.SplitOnWhitespace(selectedMarkupAndFields.Value))
                    {
                        if (fieldOrStyle == ";")
                        {
                            fields = true;
                        }
                        else if (fieldOrStyle == "#")
                        {
                            break;
                        }
                        else if (fields)
                        {
                            fieldsList.Add(fieldOrStyle);
                        }
                        else if (fieldOrStyle != "")
                        {
                            stylesList.Add(getStylePathFromName(fieldOrStyle));
                        }
                    }

                    selection.Styles = stylesList.AsReadOnly().NullIfEmpty();
                    selection.Fields = fieldsList.AsReadOnly().NullIfEmpty();

                    // When neither list gained an entry, Selection is left null rather than set to
                    // an empty selection.
                    found.Selection = selection.Styles == null && selection.Fields == null ? null : selection;
                }

                // Each child of queries becomes one query, which needs a formatting-style
                // attribute and a text child. ToList runs the projection immediately, so a missing
                // piece throws inside LoadFromXml, and an empty mapped style or empty text becomes
                // null.
                var queriesList = queries.Elements().Select(queryElement =>
                    new VisualFilterQuery
                    {
                        Style = getStylePathFromName(GetRequiredAttributeValue(queryElement, "formatting-style")).NullIfEmpty(),
                        Text = GetRequiredElementValue(queryElement, "text").NullIfEmpty()
                    }).ToList();
                
                // A queries element with no children yields an empty collection, not null.
                found.Queries = queriesList.AsReadOnly();
            }

            return found;
        }
        
        public static bool IsSystemStyleName(string styleName)
        {
            // The lookup uses the HashSet's default string comparer, which is ordinal and
            // case-sensitive, so "bluehighlighter" is not a system style.
            return s_systemStyleNames.Contains(styleName);
        }

        private static HashSet<string> s_systemStyleNames = new HashSet<string>
        {
            "BlueForeground",
            "BrownForeground",
            "GrayForeground",
            "GreenForeground",
            "OrangeForeground",
            "PinkForeground",
            "PurpleForeground",
            "RedForeground",
            "YellowForeground",
            "Blue",
            "Green",
            "Orange",
            "Purple",
            "Red",
            "Yellow",
            "AllCaps",
            "BlueUnderline",
            "BoldText",
            "Box",
            "Brackets",
            "ColorBox",
            "DoubleBox",
            "DoubleUnderline",
            "Exclamation",
            "GreenUnderline",
            "InlinePointers",
            "LargeText",
            "LeftMarginBarRed",
            "LeftMarginPointer",
            "NewlineBeforeAndAfter",
            "OnFire",
            "OrangeOutline",
            "OrangeWavyUnderline",
            "Outline",
            "PencilUnderline",
            "Question",
            "RedUnderline",
            "Shadow",
            "Strike",
            "TripleUnderline",
            "YellowGlow",
            "BlueHighlighter",
            "BrownHighlighter",
            "GrayHighlighter",
            "GreenHighlighter",
            "OrangeHighlighter",
            "PinkHighlighter",
            "PurpleHighlighter",
            "RedHighlighter",
            "YellowHighlighter",
            "Atonement",
            "Believe",
            "Bless",
            "Blood",
            "ComingOfTheLord",
            "Covenant",
            "Cry",
            "Curse",
            "DayOfTheLord",
            "Death",
            "EternalLife",
            "God",
            "Gospel",
            "Grace",
            "Holy",
            "HolySpirit",
            "Israel",
            "JesusChrist",
            "Kingdom",
            "Land",
            "Law",
            "Listen",
            "Love",
            "Location",
            "Nations",
            "Pray",
            "Redeem",
            "Remnant",
            "Righteous",
            "Sign",
            "Sin",
            "Suffer",
            "Tabernacle",
            "Wrath",
        };

        private static XElement GetRequiredElement(XElement fatherElement, string elementName)
        {
            var element = fatherElement.Element(elementName);
            if (element == null)
                throw CreateMissingElementException(elementName);

            return element;
        }

        private static string GetRequiredElementValue(XElement fatherElement, string elementName)
        {
            return GetRequiredElementValue(fatherElement, elementName, x => x);
        }

        /// <summary>
        /// A present but empty element passes "" to transform; only a missing element throws.
        /// </summary>
        private static T GetRequiredElementValue<T>(XElement fatherElement, string elementName, Func<string, T> transform)
        {
            var element = fatherElement.Element(elementName);
            if (element == null)
                throw CreateMissingElementException(elementName);

            return transform(element.Value);
        }

        private static string GetRequiredAttributeValue(XElement element, string attributeName)
        {
            return GetRequiredAttributeValue(element, attributeName, str => str);
        }

        private static T GetRequiredAttributeValue<T>(XElement element, string attributeName, Func<string, T> transform)
        {
            var attribute = element.Attribute(attributeName);
            // The exception names the attribute and the local name of the element that lacks it.
            if (attribute == null || attribute.Value == null)
                throw CreateMissingAttributeException(attributeName, element.Name.LocalName);

            return transform(attribute.Value);
        }

        private static FormatException CreateMissingElementException(string element)
        {
            return new FormatException("Missing element \"" + element + "\" in XML word find source.");
        }

        /// <summary>
        /// Both builders return FormatException, the same type Boolean.Parse throws, so a caller
        /// can catch one type for both missing and malformed values.
        /// </summary>
        private static FormatException CreateMissingAttributeException(string attribute, string element)
        {
            return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element + "\" in XML word find source.");
        }
    }
}
