/*
 * Defines the sync record for a visual filter: a title, a search kind, optional match flags, an
 * optional reference range, a required resource list, a morphology string, an optional selection
 * of styles and fields, a list of queries and a free-form JSON object. Every property is
 * serialized with nulls included. The Core overrides clone Range, ResourceList, Selection and each
 * query through their own Clone methods and compare the item field by field. Validation requires a
 * resource list and validates each other nested part that is present.
 */
#region Usings

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Libronix.Utility.Json;
using Lorvinix.Documents.Contracts.ResourceLists;
using Lorvinix.Sync;
using Newtonsoft.Json;

#endregion

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    #region Types

    #region VisualFilterSyncItem

    public sealed class VisualFilterSyncItem : SyncItem, IHasTitle
    {
        #region Constructors

        public VisualFilterSyncItem()
        {
        }

        #endregion

        #region Properties

        public static string ServiceName = "VisualFilters";

        [JsonProperty("title", NullValueHandling = NullValueHandling.Include)]
        public string Title { get; set; }

        [JsonProperty("searchKind", NullValueHandling = NullValueHandling.Include)]
        public VisualFilterSearchKind SearchKind { get; set; }

        [JsonProperty("matchCase", NullValueHandling = NullValueHandling.Include)]
        public bool? MatchCase { get; set; }

        [JsonProperty("matchEquivalentReferences", NullValueHandling = NullValueHandling.Include)]
        public bool? MatchEquivalentReferences { get; set; }

        [JsonProperty("matchForms", NullValueHandling = NullValueHandling.Include)]
        public bool? MatchForms { get; set; }

        [JsonProperty("range", NullValueHandling = NullValueHandling.Include)]
        public VisualFilterRange Range { get; set; }

        [JsonProperty("resourceList", NullValueHandling = NullValueHandling.Include)]
        public ResourceList ResourceList { get; set; }

        [JsonProperty("morph", NullValueHandling = NullValueHandling.Include)]
        public string Morph { get; set; }

        [JsonProperty("selection", NullValueHandling = NullValueHandling.Include)]
        public VisualFilterSelection Selection { get; set; }

        [JsonProperty("queries", NullValueHandling = NullValueHandling.Include)]
        public ReadOnlyCollection<VisualFilterQuery> Queries { get; set; }

        [JsonProperty("extra", NullValueHandling = NullValueHandling.Include)]
        public Newtonsoft.Json.Linq.JObject Extra { get; set; }

        #endregion

        #region General members

        public static string ConvertGuidToId(Guid guid)
        {
            return guid.ToLowerNoDashString();
        }

        public static Guid ConvertIdToGuid(string id)
        {
            Guid guid;

            // An id passes only if it parses and equals ConvertGuidToId of the result, so any
            // other spelling that GuidUtility.TryParse accepts is refused with a
            // SyncItemException.
            if (!GuidUtility.TryParse(id, out guid) ||
                id != ConvertGuidToId(guid))
            {
                throw new SyncItemException("ID must be a GUID lower no-dash format.");
            }

            return guid;
        }

        public VisualFilterSyncItem Clone()
        {
            return (VisualFilterSyncItem)CloneCore();
        }

        #endregion

        #region Overrides

        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var checkOther = other as VisualFilterSyncItem;

            // Scalar fields use == (nullable bools match only when both are null or both hold the
            // same value), and nested objects go through Equivalence. Queries are compared as
            // sequences with the VisualFilterQuery equivalence comparer. Extra uses
            // JToken.DeepEquals, so two separately parsed but identical JSON objects count as
            // equal.
            if (checkOther == null ||
                checkOther.Title != Title ||
                checkOther.SearchKind != SearchKind ||
                checkOther.MatchCase != MatchCase ||
                checkOther.MatchEquivalentReferences != MatchEquivalentReferences ||
                checkOther.MatchForms != MatchForms ||
                !Equivalence.AreEquivalent(checkOther.Range, Range) ||
                !Equivalence.AreEquivalent(checkOther.ResourceList, ResourceList) ||
                checkOther.Morph != Morph ||
                !Equivalence.AreEquivalent(checkOther.Selection, Selection) ||
                !EnumerableUtility.AreEqual(checkOther.Queries, Queries, Equivalence.GetEqualityComparer<VisualFilterQuery>()) ||
                !Newtonsoft.Json.Linq.JToken.DeepEquals(checkOther.Extra, Extra))
            {
                return false;
            }

            return true;
        }

        protected override SyncItem CloneCore()
        {
            return new VisualFilterSyncItem(this);
        }

        protected override void ValidateCore()
        {
            // ResourceList is the only required part; Range, Selection and Queries may be null and
            // are validated only when present.
            if (ResourceList == null)
                throw new SyncItemException("Visual filter missing resource list.");

            ResourceList.Validate();

            Range.IfNotNull(x => x.Validate());
            Selection.IfNotNull(x => x.Validate());
            // Each query in the list has its Validate called in turn.
            Queries.IfNotNull(x => x.ForEach(r => r.Validate()));
        }

        #endregion

        #region Private members

        private VisualFilterSyncItem(VisualFilterSyncItem source)
            : base(source)
        {
            this.Title = source.Title;
            this.SearchKind = source.SearchKind;
            this.MatchCase = source.MatchCase;
            this.MatchEquivalentReferences = source.MatchEquivalentReferences;
            this.MatchForms = source.MatchForms;
            // Each non-null nested object is replaced by the result of its own Clone, and a null
            // value stays null through IfNotNull.
            this.Range = source.Range.IfNotNull(x => x.Clone());
            this.ResourceList = source.ResourceList.IfNotNull(x => x.Clone());
            this.Morph = source.Morph;
            this.Selection = source.Selection.IfNotNull(x => x.Clone());
            // Queries are cloned one by one into a new read-only collection, so the copy holds a
            // distinct list.
            this.Queries = source.Queries.IfNotNull(x => x.Select(r => r.Clone()).ToReadOnlyCollection());
            this.Extra = source.Extra;
        }

        #endregion
    }

    #endregion

    #endregion
}
