// Stands in for Libronix.DataTypes (outside library): morphology data types. This stand-in registers none.
namespace Libronix.DataTypes.Morph
{
	/// <summary>
	/// A data type of morphology codes (part of speech and the like).
	/// </summary>
	public abstract class MorphDataType : DataType
	{
		protected MorphDataType(string name, string uriAlias)
			: base(name, uriAlias)
		{
		}
	}
}
