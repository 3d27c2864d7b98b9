/*
 * Common contract for markup variants: each reports its own fixed type tag.
 */
namespace TalsaRex.v1.Models.LibApi
{
	public interface IVisualFilterMarkupDto
	{
		string Type { get; }
	}
}
