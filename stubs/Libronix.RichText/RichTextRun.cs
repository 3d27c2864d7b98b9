// Stands in for Libronix.RichText (outside library): a run of text.
namespace Libronix.RichText
{
	/// <summary>
	/// A run of text.
	/// </summary>
	public sealed class RichTextRun : RichTextElement
	{
		public string Text { get; set; }
	}
}
