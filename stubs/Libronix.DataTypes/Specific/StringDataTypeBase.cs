// Stands in for Libronix.DataTypes (outside library): data types whose references are plain strings. This stand-in registers none.
namespace Libronix.DataTypes.Specific
{
	public abstract class StringDataTypeBase : DataType
	{
		protected StringDataTypeBase(string name, string uriAlias)
			: base(name, uriAlias)
		{
		}
	}
}
