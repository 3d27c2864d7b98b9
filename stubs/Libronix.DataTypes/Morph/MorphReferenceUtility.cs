// Stands in for Libronix.DataTypes (outside library): helpers for morphology codes.
namespace Libronix.DataTypes.Morph
{
	public static class MorphReferenceUtility
	{
		/// <summary>
		/// Articles, prepositions, conjunctions and particles are the common function words.
		/// </summary>
		public static bool IsCommonFunctionWordPartOfSpeech(PartOfSpeech partOfSpeech) =>
			partOfSpeech == PartOfSpeech.Article || partOfSpeech == PartOfSpeech.Preposition ||
			partOfSpeech == PartOfSpeech.Conjunction || partOfSpeech == PartOfSpeech.Particle;
	}
}
