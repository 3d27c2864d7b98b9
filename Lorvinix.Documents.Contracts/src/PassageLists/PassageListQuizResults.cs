namespace Lorvinix.Documents.Contracts.PassageLists
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Libronix.Utility;

    using Lorvinix.Sync;

    using Newtonsoft.Json;

    /// <summary>
    ///     A wrapper for the quiz results for a passage list.
    /// </summary>
    /// <remarks>
    ///     This class is not a <see cref="SyncItem"/> since it cannot be made an element on it's own.  Instead, it may be included in 
    ///     other sync items, such as the case with the <see cref="PassageListStatusSyncItem"/>.
    /// </remarks>
    public sealed class PassageListQuizResults : IHasEquivalence<PassageListQuizResults>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PassageListQuizResults" /> class.
        /// </summary>
        public PassageListQuizResults()
        {
        }

        /// <summary>
        ///     Gets or sets the quiz results.
        /// </summary>
        /// <value>
        ///     The quiz results.
        /// </value>
        /// <remarks>
        ///     The key is a reference to the data for the <see cref="PassageListSyncItem" />.  This number is actually the position
        ///     index in the list. The value is the collection of quiz results for the passage corresponding to the reference.
        /// </remarks>
        [JsonProperty("results", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyDictionary<string, PassageQuizResult> QuizResults { get; set; }

        /// <summary>
        ///     Gets or sets the date taken.
        /// </summary>
        /// <value>
        ///     The date taken.
        /// </value>
        [JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? DateTaken { get; set; }

        /// <summary>
        ///     Determines whether this instance is equivalent to the specified other instance.
        /// </summary>
        /// <param name="other">The other instance.</param>
        /// <returns>
        ///     <c>true</c> if this instance is equivalent to the specified instance; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEquivalentTo(PassageListQuizResults other)
        {
            // Null-safe only on the argument: the lambda calls IsEquivalentTo on each value, so a
            // null entry value throws rather than comparing unequal. Call Validate first if
            // entries may be null.
            return other != null &&
                DateTaken == other.DateTaken &&
                other.QuizResults.AreEqual(this.QuizResults, new GenericEqualityComparer<KeyValuePair<string, PassageQuizResult>>(
                    (x, y) => x.Key == y.Key && x.Value.IsEquivalentTo(y.Value)));
        }

        /// <summary>
        ///     Clones this instance.
        /// </summary>
        /// <returns>
        ///     A clone of this instance.
        /// </returns>
        public PassageListQuizResults Clone()
        {
            // Goes through the private copy constructor, so each PassageQuizResult is cloned and
            // the clone shares no mutable entries with this instance.
            return new PassageListQuizResults(this);
        }

        /// <summary>
        /// Validates the passage list quiz results.
        /// </summary>
        /// <exception cref="SyncItemException">QuizResults must not be null.</exception>
        /// <exception cref="SyncItemException">DateTaken must not be null.</exception>
        /// <exception cref="SyncItemException">PassageQuizResult must not be null.</exception>
        /// <exception cref="SyncItemException">Passage quiz result data reference must not be null or empty.</exception>
        public void Validate()
        {
            // DateTaken is checked before QuizResults, so an instance missing both reports the
            // date first.
            if (!this.DateTaken.HasValue)
            {
                throw new SyncItemException("DateTaken must not be null");
            }

            if (this.QuizResults == null)
            {
                throw new SyncItemException("QuizResults must not be nulll");
            }

            // The first bad entry throws and stops the walk; later entries are not checked, and
            // their own Validate runs only after key and value pass.
            this.QuizResults.ForEach(
                x =>
                    {
                        // The key is the position index of the passage in the list, kept as a
                        // string, so an empty key cannot name a passage.
                        if (x.Key.IsNullOrEmpty())
                        {
                            throw new SyncItemException("Passage quiz result data reference must not be null or empty");
                        }

                        if (x.Value == null)
                        {
                            throw new SyncItemException("PassageQuizResult must not be null");
                        }

                        x.Value.Validate();
                    });
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PassageListQuizResults"/> class.
        /// </summary>
        /// <param name="source">The <see cref="PassageListQuizResults" /> to copy from.</param>
        private PassageListQuizResults(PassageListQuizResults source)
        {
            this.DateTaken = source.DateTaken;
            // A null dictionary stays null rather than becoming empty, so a copy fails Validate
            // exactly as the source would.
            this.QuizResults = source.QuizResults == null ? null : source.QuizResults.ToDictionary(x => x.Key, x => x.Value.Clone()).AsReadOnly();
        }
    }
}
