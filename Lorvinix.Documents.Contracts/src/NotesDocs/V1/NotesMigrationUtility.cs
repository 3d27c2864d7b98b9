/*
 * Helpers for migrating notes data. They derive GUIDs by passing one of two fixed namespace GUIDs
 * and a built string to GuidUtility.Create. They also prefix highlight import ids and translate
 * color values through a fixed lookup table. The document GUID uses a userId/paletteTitle string.
 * The revision GUID uses a sync date string that is first checked as, or formatted into, ISO 8601.
 */
using System;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    public static class NotesMigrationUtility
    {
        public static readonly string HighlightImportIdPrefix = "Highlight:";
        public static readonly string MissingStylePaletteTitle = "Miscellaneous Highlights";
        public static readonly string MissingStylePaletteId = "8268fd7f-da37-4ace-9465-59e9be92af6c";

        private static readonly Guid s_notesDocumentImportNamespace = new Guid("80de6d5e-0ccd-4f40-b214-8e40c9a2006e");
        private static readonly Guid s_notesItemRevisionImportNamespace = new Guid("bd39fb8f-1357-46a8-ba7f-8a9216177cb1");

        /// <summary>
        /// This overload delegates through userId.ToString(), so 42 and "42" give the same GUID for
        /// the same title.
        /// </summary>
        public static Guid CreateDocGuidFromPaletteTitle(int userId, string paletteTitle)
        {
            return CreateDocGuidFromPaletteTitle(userId.ToString(), paletteTitle);
        }

        public static Guid CreateDocGuidFromPaletteTitle(string userId, string paletteTitle)
        {
            // Example: userId "42" and title "Yellow" are joined as "42/Yellow", and that string
            // is passed with the document namespace.
            return GuidUtility.Create(s_notesDocumentImportNamespace, userId + "/" + paletteTitle);
        }

        public static Guid CreateNotesItemRevisionGuidFromSyncDate(string syncDateString)
        {
            DateTime dateTime;
            // The string is only checked here. The GUID is built from the string as given, not
            // from the parsed date, so two spellings of the same instant yield different GUIDs.
            if (!DateTimeUtility.TryParseIso8601(syncDateString, out dateTime))
            {
                throw new InvalidOperationException("syncDateString must be in Iso8601 format.");
            }

            return NotesItemRevisionGuidFromSyncDate(syncDateString);
        }

        public static Guid CreateNotesItemRevisionGuidFromSyncDate(DateTime syncDate)
        {
            // Local and unspecified times are rejected so that the date formatted below is always
            // a UTC value.
            if (syncDate.Kind != DateTimeKind.Utc)
            {
                throw new InvalidOperationException("syncDate must be UTC.");
            }

            // Going through ToIso8601 makes this overload hash the formatted string, so it matches
            // the string overload only when a caller passes that same formatted text.
            return NotesItemRevisionGuidFromSyncDate(DateTimeUtility.ToIso8601(syncDate));
        }

        private static Guid NotesItemRevisionGuidFromSyncDate(string syncDateString)
        {
            return GuidUtility.Create(s_notesItemRevisionImportNamespace, syncDateString);
        }

        public static string CreateNotesImportIdFromHighlightImportId(string highlightImportId)
        {
            // Null or empty input maps to null rather than to a bare prefix; "abc" becomes
            // "Highlight:abc".
            if (string.IsNullOrEmpty(highlightImportId))
            {
                return null;
            }
            else
            {
                return HighlightImportIdPrefix + highlightImportId;
            }
        }

        public static int MapOldColorValueToNewColorValue(int oldArgb)
        {
            // Lookup from old to new values. A few entries map to themselves, and any value not
            // listed is returned unchanged.
            switch (oldArgb)
            {
                case -6750208:
                    return -5898240;
                case -65536:
                    return -65536;
                case -39322:
                    return -32640;
                case -6734592:
                    return -5874432;
                case -39424:
                    return -26368;
                case -23706:
                    return -13184;
                case -6711040:
                    return -6711040;
                case -256:
                    return -1118720;
                case -154:
                    return -592256;
                case -16745984:
                    return -16744448;
                case -16724992:
                    return -16724992;
                case -10035098:
                    return -8329600;
                case -16761447:
                    return -16752474;
                case -16750849:
                    return -16744193;
                case -10050561:
                    return -8339457;
                case -12779398:
                    return -11525756;
                case -10092340:
                    return -8375348;
                case -6068512:
                    return -4220443;
                case -10747782:
                    return -10223546;
                case -6750004:
                    return -6750106;
                case -4036896:
                    return -3374926;
                default:
                    return oldArgb;
            }
        }
    }
}
