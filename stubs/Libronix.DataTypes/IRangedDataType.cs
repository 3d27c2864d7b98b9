// Stands in for Libronix.DataTypes (outside library): data types whose references can span a range.
namespace Libronix.DataTypes
{
	/// <summary>
	/// A data type whose references can be combined into a range.
	/// </summary>
	public interface IRangedDataType
	{
		/// <summary>
		/// Creates the range from the start of <paramref name="start"/> to the end of
		/// <paramref name="end"/>. Throws ArgumentException for ends of another data type or in
		/// the wrong order.
		/// </summary>
		DataTypeReference CreateReferenceRange(DataTypeReference start, DataTypeReference end);
	}
}
