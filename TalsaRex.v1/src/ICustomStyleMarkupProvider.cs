/*
 * Supplies markup XML for a named custom style when asked.
 */
namespace TalsaRex.v1
{
	public interface ICustomStyleMarkupProvider
	{
		string GetMarkupXmlForCustomStyle(string markupStyle);
	}
}
