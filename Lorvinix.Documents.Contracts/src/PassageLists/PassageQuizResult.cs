using System;
using Lorvinix.Sync;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PassageLists
{
	/// <summary>
	/// Contains details about the results of a quiz over a passage.
	/// </summary>
	public sealed class PassageQuizResult
	{
		#region Construction

		public PassageQuizResult()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Not nullable, so NullValueHandling has no effect and a missing "count" deserializes to
		/// 0, which Validate rejects.
		/// </summary>
		[JsonProperty("count", NullValueHandling = NullValueHandling.Ignore)]
		public Int64 WordCount { get; set; }

		[JsonProperty("correct", NullValueHandling = NullValueHandling.Ignore)]
		public Int64? WordsCorrect { get; set; }

		[JsonProperty("time", NullValueHandling = NullValueHandling.Ignore)]
		public Int64? TimeElapsed { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Answers whether this quiz result is equivalent to the given one.
		/// </summary>
		public Boolean IsEquivalentTo(PassageQuizResult other)
		{
			// WordsCorrect and TimeElapsed use lifted equality, so null equals only null.
			return other != null
				&& WordCount == other.WordCount
				&& WordsCorrect == other.WordsCorrect
				&& TimeElapsed == other.TimeElapsed;
		}

		/// <summary>
		/// Returns a clone of this object.
		/// </summary>
		public PassageQuizResult Clone()
		{
			return new PassageQuizResult(this);
		}

		/// <summary>
		/// Throws an exception if the contents of this object are not valid.
		/// </summary>
		public void Validate()
		{
			if (WordCount == 0)
				throw new SyncItemException("Word count for quiz result must be at least 1");
			if (!WordsCorrect.HasValue)
				throw new SyncItemException("Words correct must not be null");
			if (!TimeElapsed.HasValue)
				throw new SyncItemException("Time elapsed must not be null");
		}

		#endregion

		#region Clone implementation

		private PassageQuizResult(PassageQuizResult source)
		{
			WordCount = source.WordCount;
			WordsCorrect = source.WordsCorrect;
			TimeElapsed = source.TimeElapsed;
		}

		#endregion
	}
}
