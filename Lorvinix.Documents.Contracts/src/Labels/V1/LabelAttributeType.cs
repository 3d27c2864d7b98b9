/*
 * Lists the string values for a label attribute's type, each one a lower-camel-case word.
 */
namespace Lorvinix.Documents.Contracts.Labels.V1
{
    public static class LabelAttributeType
    {
        /// <summary>
        /// These are static readonly fields, not constants, so they can't serve as switch case
        /// labels or attribute arguments; compare with == instead. Matching is exact, so
        /// "timelineEvent" differs from "TimelineEvent".
        /// </summary>
        public static readonly string None = "none";
        public static readonly string String = "string";
        public static readonly string Number = "number";
        public static readonly string Bool = "bool";
        public static readonly string Reference = "reference";
        public static readonly string Person = "person";
        public static readonly string Place = "place";
        public static readonly string Thing = "thing";
        public static readonly string Concept = "concept";
        public static readonly string Event = "event";
        public static readonly string TimelineEvent = "timelineEvent";
        public static readonly string Theme = "theme";
        public static readonly string Outline = "outline";
        public static readonly string Bible = "bible";
        public static readonly string ListTemplate = "listTemplate";
        public static readonly string ListInstance = "listInstance";
        public static readonly string Lemma = "lemma";
        public static readonly string WordSense = "wordSense";
        public static readonly string Vocabulary = "vocabulary";
    }
}
