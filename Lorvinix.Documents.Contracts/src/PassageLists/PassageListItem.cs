/*
 * Holds one JSON passage-list entry that is either a reference or a heading; IsValid requires
 * exactly one of the two strings to be non-null.
 */
using Libronix.Utility;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.PassageLists
{
	public class PassageListItem : IHasEquivalence<PassageListItem>
	{
		[JsonProperty("ref", NullValueHandling = NullValueHandling.Ignore)]
		public string Reference { get; set; }

		[JsonProperty("head", NullValueHandling = NullValueHandling.Ignore)]
		public string Head { get; set; }

		public bool IsValid()
		{
			// XOR. Head or Reference but not both
			return (this.Reference == null) ^ (this.Head == null);
		}

		public bool IsEquivalentTo(PassageListItem other)
		{
			// An item with both fields null is equivalent to another such item, even though
			// neither passes IsValid.
			return this.Reference == other.Reference && this.Head == other.Head;
		}
	}
}
