// Stands in for Libronix.DataTypes (outside library): a lemma (dictionary form of a word) reference.
namespace Libronix.DataTypes.Specific
{
	public abstract class LemmaReference : DataTypeReference
	{
		protected LemmaReference(StringDataTypeBase dataType, string language, string text, string analysis, string homograph)
			: base(dataType)
		{
			Language = language;
			Text = text;
			Analysis = analysis;
			Homograph = homograph;
		}

		public string Analysis { get; }

		public string Language { get; }

		public string Text { get; }

		public string Homograph { get; }
	}
}
