// Stands in for Libronix.DigitalLibrary (outside library): a unit of text (character, word or block) for expanding
// and moving text ranges.
namespace Libronix.DigitalLibrary
{
	public enum ResourceTextUnitKind
	{
		Character,
		Word,
		Block,
	}

	public sealed class ResourceTextUnit
	{
		private ResourceTextUnit(ResourceTextUnitKind kind)
		{
			Kind = kind;
		}

		public static ResourceTextUnit Character { get; } = new ResourceTextUnit(ResourceTextUnitKind.Character);

		public static ResourceTextUnit Word { get; } = new ResourceTextUnit(ResourceTextUnitKind.Word);

		/// <summary>
		/// A block: a paragraph of the book.
		/// </summary>
		public static ResourceTextUnit Block { get; } = new ResourceTextUnit(ResourceTextUnitKind.Block);

		public ResourceTextUnitKind Kind { get; }
	}
}
