/*
 * Self-test answer with optional boolean, choice and text parts, each serialized only when
 * non-null, plus equivalence, copying and one validation rule.
 */
using Lorvinix.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Libronix.Utility;

namespace Lorvinix.Documents.Contracts.SelfTests
{
	public sealed class Answer : IHasEquivalence<Answer>
	{
		public Answer()
		{
		}

		[JsonProperty("boolean", NullValueHandling = NullValueHandling.Ignore)]
		public bool? BooleanAnswer { get; set; }

		[JsonProperty("choice", NullValueHandling = NullValueHandling.Ignore)]
		public int? Choice { get; set; }

		[JsonProperty("text", NullValueHandling = NullValueHandling.Ignore)]
		public string Text { get; set; }

		// Special equality for dealing with Nulls

		public bool IsEquivalentTo(Answer other)
		{
			// A null other is never equivalent; all three parts must match exactly, with null
			// equal only to null.
			return (other != null) &&
				BooleanAnswer == other.BooleanAnswer &&
				Choice == other.Choice &&
				Text == other.Text;
		}

		public Answer Clone()
		{
			return new Answer(this);
		}

		public void Validate()
		{
			// A null Choice passes, since the lifted comparison is false; 0 or -3 throws.
			if (Choice <= 0)
			{
				throw new SyncItemException("Answer choice must be positive number");
			}
		}

		private Answer(Answer source)
		{
			BooleanAnswer = source.BooleanAnswer;
			Choice = source.Choice;
			Text = source.Text;
		}
	}
}
