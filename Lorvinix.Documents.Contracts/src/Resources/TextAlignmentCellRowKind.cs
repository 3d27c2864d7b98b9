namespace Lorvinix.Documents.Contracts.Resources
{
	/// <summary>
	/// A row of the reverse interlinear shown under the text of a resource.
	/// </summary>
	public enum TextAlignmentCellRowKind
	{
		Surface,
		Transliteration,
		Lemma,
		Morphology,
		Gloss,
		StrongsNumber,
	}
}
