namespace Lorvinix.Documents.Contracts.PassageLists
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Libronix.Utility;

    using Lorvinix.Sync;
    using Lorvinix.Sync.Patch;

    using Newtonsoft.Json;

    /// <summary>
    /// The status sync item for a passage list.
    /// </summary>
    public sealed class PassageListStatusSyncItem : JsonPatchableSyncItem<PassageListStatusSyncItem>
    {
        /// <summary>
        /// The service name.
        /// </summary>
        public const string ServiceName = "PassageListsStatuses";

        /// <summary>
        /// Initializes a new instance of the <see cref="PassageListStatusSyncItem" /> class.
        /// </summary>
        public PassageListStatusSyncItem()
        {
        }

        /// <summary>
        /// Gets or sets the passage memorization statuses.
        /// </summary>
        /// <value>
        /// The passage memorization statuses.
        /// </value>
        /// <remarks>
        /// The key is an ID referencing the data.
        /// </remarks>
        [JsonProperty("memorizations", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyDictionary<string, PassageMemorizationStatus> PassageMemorizations { get; set; }

        /// <summary>
        /// Gets or sets the quiz results.
        /// </summary>
        /// <value>
        /// The quiz results.
        /// </value>
        /// <remarks>
        /// The key is a new <see cref="Guid"/> typed ID which references a <see cref="PassageListQuizResults"/>
        /// object.
        /// </remarks>
        [JsonProperty("quizzes", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyDictionary<Guid, PassageListQuizResults> QuizResults { get; set; }

        /// <summary>
        /// Merges the changes from the <see cref="MergeTriple{PassageListStatusSyncItem}" />.
        /// </summary>
        /// <param name="mergeTriple">The merge triple.</param>
        /// <returns>The new sync item after the merge.</returns>
        public static PassageListStatusSyncItem MergeChanges(MergeTriple<PassageListStatusSyncItem> mergeTriple)
        {
            // The newer side is the base; both dictionaries are then replaced by the merged
            // results below.
            var newPassageListStatus = (PassageListStatusSyncItem)mergeTriple.Newer.Clone();

            newPassageListStatus.PassageMemorizations =
                mergeTriple.MergeCollection(
                    x => x.PassageMemorizations.EmptyIfNull().OrderBy(y => y.Key).Select(y => new PassageListStatusMemorizationsWithId { Id = y.Key, Status = y.Value }),
                    x => x.Id,
                    triple => new[] { new PassageListStatusMemorizationsWithId { Id = triple.Newer.Id, Status = triple.Newer.Status } })
                .ToDictionary(x => x.Id, x => x.Status)
                .AsReadOnly();

            newPassageListStatus.QuizResults =
                mergeTriple.MergeCollection(
                    x => x.QuizResults.EmptyIfNull().OrderBy(y => y.Key).Select(y => new PassageListStatusQuizResultWithId { Id = y.Key, Results = y.Value }),
                    x => x.Id,
                    triple => new[] { new PassageListStatusQuizResultWithId { Id = triple.Newer.Id, Results = triple.Newer.Results } })
                .ToDictionary(x => x.Id, x => x.Results)
                .AsReadOnly();

            return newPassageListStatus;
        }

        /// <summary>
        /// Converts a GUID to an id.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns>The corresponding ID.</returns>
        public static string ConvertGuidToId(Guid guid)
        {
            // Produces the lowercase 32-hex-digit form without dashes; this is the only form
            // TryConvertIdToGuid accepts back.
            return guid.ToLowerNoDashString();
        }

        /// <summary>
        /// Converts an ID to a GUID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns>The new GUID.</returns>
        /// <exception cref="SyncItemException">ID must be a GUID in the default format.</exception>
        public static Guid ConvertIdToGuid(string id)
        {
            var guid = TryConvertIdToGuid(id);

            if (!guid.HasValue)
            {
                throw new SyncItemException("ID must be a GUID in the default format.");
            }

            return guid.Value;
        }

        /// <summary>
        /// Tries the convert an ID to a GUID.
        /// </summary>
        /// <param name="id">The ID.</param>
        /// <returns>The associated GUID.  If the ID does not parse correctly, null; otherwise, the GUID.</returns>
        public static Guid? TryConvertIdToGuid(string id)
        {
            Guid guid;

            // Round-trip check: the id must equal its own re-encoding, so an uppercase id or one
            // with dashes parses but is still rejected as null.
            return GuidUtility.TryParse(id, out guid) && id == ConvertGuidToId(guid) ? guid : (Guid?)null;
        }

        /// <summary>
        /// Converts a GUID to a string.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns>The ID as a string.</returns>
        public static string ConvertIdToString(Guid guid)
        {
            // Unlike ConvertGuidToId, this gives the dashed form, which TryConvertIdToGuid
            // rejects.
            return guid.ToString();
        }

        /// <summary>
        /// Determines whether this instance is equivalent to the specified sync item.
        /// </summary>
        /// <param name="other">The sync item.</param>
        /// <returns>
        ///   <c>true</c> if this instance is equivalent to the specified sync item; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsEquivalentToCore(SyncItem other)
        {
            var actual = other as PassageListStatusSyncItem;

            // A null dictionary is compared as it stands, not treated as empty; null entry values
            // throw through IsEquivalentTo.
            return actual != null &&
                   actual.QuizResults.AreEqual(
                       this.QuizResults,
                       new GenericEqualityComparer<KeyValuePair<Guid, PassageListQuizResults>>(
                           (x, y) => x.Key == y.Key && x.Value.IsEquivalentTo(y.Value))) &&
                   actual.PassageMemorizations.AreEqual(
                       this.PassageMemorizations,
                       new GenericEqualityComparer<KeyValuePair<string, PassageMemorizationStatus>>(
                           (x, y) => x.Key == y.Key && x.Value.IsEquivalentTo(y.Value)));
        }

        /// <summary>
        /// Clones the contents of the current sync item.
        /// </summary>
        /// <returns>
        /// A clone of the current sync item.
        /// </returns>
        protected override SyncItem CloneCore()
        {
            return new PassageListStatusSyncItem(this);
        }

        /// <summary>
        /// Validates the input sync item.
        /// </summary>
        /// <exception cref="SyncItemException">PassageListQuizResult must not be null.</exception>
        /// <exception cref="SyncItemException">QuizResultId must not be set to Guid.Empty.</exception>
        /// <exception cref="SyncItemException">PassageMemorizationStatus must not be null.</exception>
        /// <exception cref="SyncItemException">PassageMemorization data reference must not be null or empty.</exception>
        /// <exception cref="SyncItemException">QuizResults must not be null.</exception>
        /// <exception cref="SyncItemException">PassageMemorizations must not be null.</exception>
        protected override void ValidateCore()
        {
            // Patches carry only changed fields, so the full non-null rules below apply only to
            // complete items.
            if (this.IsPatch())
            {
                return;
            }

            // Both dictionaries are required on complete items; an empty dictionary is valid.
            if (this.PassageMemorizations == null)
            {
                throw new SyncItemException("PassageMemorizations must not be null");
            }

            if (this.QuizResults == null)
            {
                throw new SyncItemException("QuizResults must not be null");
            }

            this.PassageMemorizations.ForEach(
                x =>
                    {
                        if (x.Key.IsNullOrEmpty())
                        {
                            throw new SyncItemException("PassageMemorization data reference must not be null or empty");
                        }

                        if (x.Value == null)
                        {
                            throw new SyncItemException("PassageMemorizationStatus must not be null");
                        }

                        x.Value.Validate();
                    });

            this.QuizResults.ForEach(
                x =>
                {
                    // Guid.Empty is rejected as a quiz id because it does not identify a distinct
                    // quiz.
                    if (x.Key == Guid.Empty)
                    {
                        throw new SyncItemException("QuizResultId must not be set to Guid.Empty");
                    }

                    if (x.Value == null)
                    {
                        throw new SyncItemException("PassageListQuizResult must not be null");
                    }

                    x.Value.Validate();
                });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PassageListStatusSyncItem"/> class.
        /// </summary>
        /// <param name="source">The <see cref="PassageListStatusSyncItem"/> to copy from.</param>
        private PassageListStatusSyncItem(PassageListStatusSyncItem source)
            : base(source)
        {
            // Null dictionaries become empty ones here, so a clone of an item holding nulls passes
            // the non-null checks in ValidateCore. Values are cloned so the copy shares no mutable
            // entries.
            this.PassageMemorizations = source.PassageMemorizations.EmptyIfNull().ToDictionary(x => x.Key, x => x.Value.Clone()).AsReadOnly();
            this.QuizResults = source.QuizResults.EmptyIfNull().ToDictionary(x => x.Key, x => x.Value.Clone()).AsReadOnly();
        }

        /// <summary>
        /// A quiz result and its <see cref="Guid"/> ID.
        /// </summary>
        private sealed class PassageListStatusQuizResultWithId : IHasEquivalence<PassageListStatusQuizResultWithId>
        {
            /// <summary>
            /// Gets or sets the ID.
            /// </summary>
            /// <value>
            /// The ID.
            /// </value>
            public Guid Id { get; set; }

            /// <summary>
            /// Gets or sets the results.
            /// </summary>
            /// <value>
            /// The results.
            /// </value>
            public PassageListQuizResults Results { get; set; }

            /// <summary>
            /// Determines whether this instance is equivalent to the specified other instance.
            /// </summary>
            /// <param name="other">The other instance.</param>
            /// <returns>
            ///   <c>true</c> if this instance is equivalent to the specified instance; otherwise, <c>false</c>.
            /// </returns>
            public bool IsEquivalentTo(PassageListStatusQuizResultWithId other)
            {
                // Results is dereferenced without a null check, so both sides must carry non-null
                // results.
                return other != null && this.Id == other.Id && this.Results.IsEquivalentTo(other.Results);
            }
        }

        /// <summary>
        /// A status and its ID.
        /// </summary>
        private sealed class PassageListStatusMemorizationsWithId : IHasEquivalence<PassageListStatusMemorizationsWithId>
        {
            /// <summary>
            /// Gets or sets the ID.
            /// </summary>
            /// <value>
            /// The ID.
            /// </value>
            public string Id { get; set; }

            /// <summary>
            /// Gets or sets the status.
            /// </summary>
            /// <value>
            /// The status.
            /// </value>
            public PassageMemorizationStatus Status { get; set; }

            /// <summary>
            /// Determines whether this instance is equivalent to the specified other instance.
            /// </summary>
            /// <param name="other">The other instance.</param>
            /// <returns>
            ///   <c>true</c> if this instance is equivalent to the specified instance; otherwise, <c>false</c>.
            /// </returns>
            public bool IsEquivalentTo(PassageListStatusMemorizationsWithId other)
            {
                // Status is dereferenced without a null check, so both sides must carry a non-null
                // status.
                return other != null && this.Id == other.Id && this.Status.IsEquivalentTo(other.Status);
            }
        }
    }
}
