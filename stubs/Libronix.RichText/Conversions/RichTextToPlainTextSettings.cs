// Stands in for Libronix.RichText.Conversions (outside library): options of the plain-text conversion.
namespace Libronix.RichText.Conversions
{
	public sealed class RichTextToPlainTextSettings
	{
		/// <summary>
		/// Emit footnote text, in square brackets where the footnote stands; otherwise footnotes are left out.
		/// </summary>
		public bool EmitFootnotes { get; set; }

		/// <summary>
		/// Separate paragraphs with a space instead of a new line.
		/// </summary>
		public bool NewLinesAsSpaces { get; set; }
	}
}
