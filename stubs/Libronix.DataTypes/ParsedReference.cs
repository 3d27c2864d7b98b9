// Stands in for Libronix.DataTypes (outside library): a reference found in text.
namespace Libronix.DataTypes
{
	/// <summary>
	/// A reference together with where it was found in the parsed text.
	/// </summary>
	public sealed class ParsedReference
	{
		public ParsedReference(DataTypeReference reference, int textIndex, int textLength)
		{
			Reference = reference;
			TextIndex = textIndex;
			TextLength = textLength;
		}

		public DataTypeReference Reference { get; }

		public int TextIndex { get; }

		public int TextLength { get; }
	}
}
