using System.Linq;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    #region NotesItemRevisionDataUtility class

    /// <summary>
    /// Utilities for working with <see cref="NotesItemRevisionData"/>.
    /// </summary>
    public static class NotesItemRevisionDataUtility
    {
        #region public methods

        #region GetRevisionId method

        /// <summary>
        /// Combines the ID and revision of an item to make a cross-reference.
        /// </summary>
        /// <param name="data">Item data.</param>
        /// <returns>Item ID plus revision.</returns>
        public static NotesItemRevisionId GetRevisionId(this NotesItemRevisionData data)
        {
            // The flag is worked out from the data's contents at the moment of the call; it is not
            // stored on the data itself.
            return new NotesItemRevisionId
            {
                Id = data.Id,
                Revision = data.Revision,
                HasV3Data = data.HasV3Data(),
            };
        }

        #endregion

        #region HasV3Data method

        /// <summary>
        /// Gets whether this notes item uses V3 features.
        /// </summary>
        /// <param name="data">Item data.</param>
        /// <returns><c>true</c> if the item has V3 data.</returns>
        public static bool HasV3Data(this NotesItemRevisionData data)
        {
            // An item counts as V3 if it has labels or tags at all (even empty ones), two or more
            // attachment points, or any Wikipedia attachment. A single non-Wikipedia attachment
            // and no labels or tags count as not V3.
            return (data.Labels != null ||
                data.Tags != null ||
                data.AttachmentPoints.EmptyIfNull().CountIsAtLeast(2) ||
                data.AttachmentPoints.EmptyIfNull().Any(attachmentPoint => attachmentPoint.Kind == NotesItemKind.Wikipedia));
        }

        #endregion

        #endregion
    }

    #endregion
}
