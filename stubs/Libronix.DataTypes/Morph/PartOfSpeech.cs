// Stands in for Libronix.DataTypes (outside library): parts of speech of morphology codes.
namespace Libronix.DataTypes.Morph
{
	public enum PartOfSpeech
	{
		Unknown,
		Noun,
		Verb,
		Adjective,
		Adverb,
		Pronoun,
		Article,
		Preposition,
		Conjunction,
		Particle,
		Interjection,
	}
}
