// Stands in for Libronix.DataTypes (outside library): a morphology code reference.
namespace Libronix.DataTypes.Morph
{
	/// <summary>
	/// A morphology code; this stand-in keeps only its part of speech.
	/// </summary>
	public abstract class MorphReference : DataTypeReference
	{
		protected MorphReference(MorphDataType dataType, PartOfSpeech partOfSpeech)
			: base(dataType)
		{
			PartOfSpeech = partOfSpeech;
		}

		public PartOfSpeech PartOfSpeech { get; }
	}
}
