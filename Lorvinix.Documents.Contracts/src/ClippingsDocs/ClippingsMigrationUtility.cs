using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Linq;
using Libronix.Utility;
using Libronix.Utility.IfNotNull;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    /// <summary>
    /// Contains XML constructs that are used for migration from old ODBs to the new ClippingsService.
    /// </summary>
    public static class ClippingsMigrationUtility
    {
        /// <summary>
        /// The namespace for new ClippingsItem Ids. Do NOT change this once the Clippings Service is in production.
        /// </summary>
        public static readonly Guid ClippingsNamespace = new Guid("5A0EB9FA-B1B2-11E1-AC43-90F68FDE6AD3"); // Do not change this once succesfully migrating.

        /// <summary>
        /// Takes the inner-text from an old XML clippings Odb as <paramref name="xml" /> and
        /// converts it to a <see cref="ClippingsXmlItem"/>.
        /// </summary>
        public static ClippingsXmlItem LoadXml(string xml)
        {
            // Doc XML Format:
            // <notes>
            //   <items>
            //     <clipping start-position="Bible:MAT.5.3.LEB" created-at="2011-10-11T21:11:00Z" update-at="2011-10-11T21:11:00Z" resource-id="BibleLandAndPeople">
            //       <tags>tag1;tag2;tag3</tags>
            //       <rich-text>Test text</rich-text>
            //       <title>Title shown to user</title>
            //       <notes>note text \u262e another note \u262f</notes>
            //     </clipping>
            //   </items>
            // </notes>

            var items = new List<ClippingsItemRevisionData>();
            // Items collected across the loop are attached at the end, so a failure on any
            // clipping aborts the whole load and returns nothing.
            var documentItem = new ClippingsXmlItem();
            // The root element's name is not checked; only its direct "items" child is read.
            XElement clippingsElement = XElement.Parse(xml).Element("items");

            if (clippingsElement == null)
            {
                throw CreateMissingElementException("items");
            }

            // Every child of "items" is treated as a clipping, whatever its element name.
            foreach (XElement element in clippingsElement.Elements())
            {
                string startPosition = (string)element.Attribute("start-position");
                if (StringUtility.IsNullOrEmpty(startPosition))
                    throw CreateMissingAttributeException("start-position", "clipping");

                string endPosition = (string)element.Attribute("end-position");

                string createdAt = (string)element.Attribute("created-at");
                if (StringUtility.IsNullOrEmpty(createdAt))
                    throw CreateMissingAttributeException("created-at", "clipping");

                string resourceId = (string)element.Attribute("resource-id");
                if (StringUtility.IsNullOrEmpty(resourceId))
                    throw CreateMissingAttributeException("resource-id", "clipping");

                // Inner XML keeps the markup of rich text; an empty element gives an empty string,
                // which passes, while a missing one throws.
                string content = element.Element("rich-text").IfNotNull(x => GetInnerXml(x));
                if (content == null)
                    throw CreateMissingElementException("rich-text");

                string userDefinedTitle = element.Element("title").IfNotNull(x => GetInnerXml(x));
                if (userDefinedTitle == null)
                    throw CreateMissingElementException("title");

                // A missing tags element yields a single empty tag, not an empty list, because
                // splitting "" returns one empty string.
                var tags = new ReadOnlyCollection<string>(((string)element.Element("tags") ?? "").Split(';'));

                string note = element.Element("notes").IfNotNull(x => GetInnerXml(x));

                // Id, Revision and DocumentId are left at their defaults, so the caller must
                // assign them before this item will validate.
                items.Add(new ClippingsItemRevisionData
                {
                    ResourceId = resourceId,
                    StartPosition = startPosition,
                    EndPosition = endPosition,
                    CreatedDate = DateTime.Parse(createdAt),
                    UserTitle = userDefinedTitle,
                    Content = content,
                    Tags = tags,
                    Notes = note,
                });
            }

            documentItem.Items = items.AsReadOnly();
            return documentItem;
        }

        private static FormatException CreateMissingElementException(string element)
        {
            return new FormatException(StringUtility.FormatInvariant("Missing element \"{0}\" in XML clippings source.", element));
        }

        private static FormatException CreateMissingAttributeException(string attribute, string element)
        {
            return new FormatException(StringUtility.FormatInvariant("Missing attribute \"{0}\" in element \"{1}\" in XML clippings source.", attribute, element));
        }

        private static string GetInnerXml(XElement element)
        {
            // Callers pass only non-null elements through IfNotNull, so this branch is a fallback.
            if (element == null)
                return String.Empty;
            using (XmlReader reader = element.CreateReader())
            {
                // Moves onto the element itself so ReadInnerXml returns its children without the
                // element's own tags.
                reader.MoveToContent();
                return reader.ReadInnerXml();
            }
        }
    }
}
