// Stands in for Libronix.DataTypes (outside library): the styles a reference is rendered in.
namespace Libronix.DataTypes
{
	/// <summary>
	/// How much of a reference's text is written out: Long spells out names, Medium and Short
	/// abbreviate, Display is Long with the data type's abbreviated title.
	/// </summary>
	public enum DataTypeRenderStyle
	{
		Long,
		Medium,
		Short,
		Display,
	}
}
