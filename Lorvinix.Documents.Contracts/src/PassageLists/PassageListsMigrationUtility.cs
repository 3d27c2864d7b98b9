/*
 * Converts a legacy passage-list XML string into a PassageListSyncItem. LoadFromXml parses the
 * root element and builds an optional ResourceList from its PreviewResourceListProvider attribute.
 * It then turns each child of the required Items element into a PassageListItem, keeping document
 * order. GetRankFromPositionIndex turns zero-based positions into evenly spaced ranks. The private
 * helpers rebuild typed resource lists from parameter dictionaries and create the FormatException
 * messages used for malformed input.
 */
namespace Lorvinix.Documents.Contracts.PassageLists
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml.Linq;

    using Libronix.Utility;

    using Lorvinix.Documents.Contracts.ResourceLists;

    using Wintellect.PowerCollections;

    /// <summary>
    /// A utility for migrating the existing legacy passage lists to the new passage list format.
    /// </summary>
    public static class PassageListsMigrationUtility
    {
        /// <summary>
        /// Gets the rank from position index.
        /// </summary>
        /// <param name="positionIndex">Index of the position.</param>
        /// <returns>The rank for the position.</returns>
        public static long GetRankFromPositionIndex(long positionIndex)
        {
            // Adding one before multiplying makes the first item's rank one full gap rather than
            // zero, and neighbouring positions always differ by exactly DefaultRankGap. For
            // example, position 0 gives 1 × gap and position 2 gives 3 × gap.
            return (positionIndex + 1) * PassageListSyncItem.DefaultRankGap;
        }

        /// <summary>
        /// Loads from XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="passageListSyncItem">The sync item.</param>
        /// <exception cref="FormatException">Missing element \"Items\" in the XML source.</exception>
        /// <exception cref="FormatException">Missing element \"ref/head\" in the XML source.</exception>
        public static void LoadFromXml(string xml, out PassageListSyncItem passageListSyncItem)
        {
            // XElement.Parse throws for malformed XML. The root element's name is never checked,
            // so only its attribute and its Items child matter.
            var root = XElement.Parse(xml);

            passageListSyncItem = new PassageListSyncItem();

            // The attribute is optional. When it is absent, ResourceList stays null instead of
            // raising an error.
            var previewResourceListProviderAttribute = root.Attribute("PreviewResourceListProvider");

            passageListSyncItem.ResourceList = previewResourceListProviderAttribute == null
                                                   ? null
                                                   : ResourceList.LoadFromParametersDictionary(
                                                       new ParametersDictionary(previewResourceListProviderAttribute.Value));

            // GetRequiredElement throws a FormatException naming "Items" when the element is
            // missing.
            var items = GetRequiredElement(root, "Items");

            if (items == null)
            {
                throw CreateMissingElementException("items");
            }

            var itemsList = new List<PassageListItem>();

            // Each child element becomes exactly one item, in document order. A Ref element sets
            // only Reference and a Head element sets only Head. Any other element name aborts the
            // whole load with a FormatException, and no partial list is returned.
            foreach (var item in items.Elements())
            {
                var passageListItem = new PassageListItem();

                if (item.Name == "Ref")
                {
                    passageListItem.Reference = item.Value;
                }
                else if (item.Name == "Head")
                {
                    passageListItem.Head = item.Value;
                }
                else
                {
                    throw CreateMissingElementException("ref/head");
                }

                itemsList.Add(passageListItem);
            }

            // An Items element with no children gives an empty read-only collection rather than
            // null.
            passageListSyncItem.Items = new ReadOnlyCollection<PassageListItem>(itemsList);
        }

        /// <summary>
        /// Rebuilds a typed ResourceList from a serialized parameters dictionary whose empty-string
        /// key names the provider. ResourceType is read with GetValueOrDefault, while the other
        /// keys are read with the indexer. A provider name matching none of the cases ends in
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static ResourceList GetResourceListFromParametersDictionary(string dictionaryContent)
        {
            var dictionary = new ParametersDictionary(dictionaryContent);
            var providerName = dictionary[""];

            switch (providerName)
            {
                case "All":
                    return new AllResourceList
                    {
                        Title = dictionary["Title"],
                        ResourceType = dictionary.GetValueOrDefault("ResourceType")
                    };
                case "ByDataType":
                    return new ByDataTypeResourceList
                    {
                        Title = dictionary["Title"],
                        DataType = dictionary["DataType"]
                    };
                case "Composite":
                    var providers = new List<ResourceList>();

                    // A composite stores each child provider as the value of a non-empty key. That
                    // value is itself a serialized dictionary, so it is parsed by recursing into
                    // this method, and children are added in the dictionary's enumeration order.
                    foreach (var item in dictionary.Where(x => x.Key != string.Empty))
                    {
                        providers.Add(GetResourceListFromParametersDictionary(item.Value));
                    }

                    return new CompositeResourceList
                    {
                        Providers = new ReadOnlyCollection<ResourceList>(providers)
                    };
                case "Collection":
                    return new CollectionResourceList
                    {
                        CollectionName = dictionary["CollectionName"],
                        ResourceType = dictionary.GetValueOrDefault("ResourceType")
                    };
                case "GroupedText":
                    // ResourceIds is a comma-separated list split without trimming. For example,
                    // "a,b" yields two ids, while "a, b" keeps the leading space in the second id.
                    var resourceIdsGrouped = new ReadOnlyCollection<string>(dictionary["ResourceIds"].Split(','));

                    return new GroupedTextResourceList
                    {
                        Title = dictionary["Title"],
                        ResourceIds = resourceIdsGrouped
                    };
                case "Multiple":
                    var resourceIdsMultiple = new ReadOnlyCollection<string>(dictionary["ResourceIds"].Split(','));

                    return new MultipleResourceList
                    {
                        ResourceIds = resourceIdsMultiple
                    };
                case "MyContent":
                    return new MyContentResourceList
                    {
                        Title = dictionary["Title"]
                    };
                case "Open":
                    return new OpenResourceList
                    {
                        Title = dictionary["Title"],
                        ResourceType = dictionary.GetValueOrDefault("ResourceType")
                    };
                case "Single":
                    return new SingleResourceList
                    {
                        ResourceId = dictionary["ResourceId"]
                    };
                case "Top":
                    // ResultLimit is parsed with int.Parse, so a non-numeric or out-of-range value
                    // throws instead of falling back to a default.
                    return new TopResourceList
                    {
                        Title = dictionary["Title"],
                        DataType = dictionary["DataType"],
                        ResultLimit = int.Parse(dictionary["ResultLimit"]),
                        ResourceType = dictionary.GetValueOrDefault("ResourceType")
                    };
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Looks only at direct children with the exact name. It throws rather than returning null,
        /// so callers always receive an element.
        /// </summary>
        private static XElement GetRequiredElement(XElement fatherElement, string elementName)
        {
            var element = fatherElement.Element(elementName);

            if (element == null)
            {
                throw CreateMissingElementException(elementName);
            }

            return element;
        }

        private static FormatException CreateMissingElementException(string element)
        {
            // The element name appears in quotes in the message, giving messages such as Missing
            // element "Items".
            return new FormatException("Missing element \"" + element + "\" in XML word find source.");
        }

        private static FormatException CreateMissingAttributeException(string attribute, string element)
        {
            return new FormatException("Missing attribute \"" + attribute + "\" in element \"" + element + "\" in XML word find source.");
        }

    }
}
